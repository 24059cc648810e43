/*
 * Maps one reservation history entry from JSON. Every field stays a string, including the
 * reservation id, the date and the survey and digital-form markers, so nothing here parses or
 * checks their values.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class HistorialReservaModel
    {
        [JsonProperty("descripcion_concepto")]
        public string DescripcionConcepto { get; set; }

        [JsonProperty("fecha")]
        public string Fecha { get; set; }

        [JsonProperty("idreserva")]
        public string IdReserva { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("estado")]
        public string Estado { get; set; }

        [JsonProperty("hab_encuesta")]
        public string Hab_encuesta { get; set; }

        [JsonProperty("yaCalifico")]
        public string YaCalifico { get; set; }

        [JsonProperty("ddjj_digital")]
        public string DDJJ_digital { get; set; }

    }
}
