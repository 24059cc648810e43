using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// A class of a branch on one date. Canal_Youtube "1" plays Canal in the app; another Canal opens outside it.
    /// </summary>
    public class ReservaTurnosModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("descripcion_concepto")]
        public string DescripcionConcepto { get; set; }

        [JsonProperty("sala")]
        public string Sala { get; set; }

        [JsonProperty("inicio")]
        public string Inicio { get; set; }

        [JsonProperty("fin")]
        public string Fin { get; set; }

        [JsonProperty("canal")]
        public string Canal { get; set; }

        [JsonProperty("canal_youtube")]
        public string Canal_Youtube { get; set; }

        [JsonIgnore]
        public int Ancho { get; set; }

        [JsonIgnore]
        public int Alto { get; set; }
    }
}
