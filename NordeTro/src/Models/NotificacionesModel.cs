/*
 * One notification from JSON with a title, date, text, event and reply field, all kept as strings
 * with no parsing of the date.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class NotificacionesModel
    {
        [JsonProperty("titulo")]
        public string Titulo { get; set; }

        [JsonProperty("fecha")]
        public string Fecha { get; set; }

        [JsonProperty("texto")]
        public string Texto { get; set; }

        [JsonProperty("evento")]
        public string Evento { get; set; }

        [JsonProperty("responde")]
        public string Responde { get; set; }


    }
}
