/*
 * Maps one notification survey answer from JSON: the survey id and title plus an answer id and its
 * text, as strings.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class NotificacionesEncuestaModel
    {
        [JsonProperty("idEncuesta")]
        public string IdEncuesta { get; set; }

        [JsonProperty("titulo")]
        public string Titulo { get; set; }

        [JsonProperty("idrespuesta")]
        public string Idrespuesta { get; set; }

        [JsonProperty("respuesta")]
        public string Respuesta { get; set; }
    }
}
