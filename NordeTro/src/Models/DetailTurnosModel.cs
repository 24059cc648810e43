using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// One class on one date. Cupo and ListaEspera stay text, and "0" means none.
    /// </summary>
    public class DetailTurnosModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("descripcion_concepto")]
        public string DescripcionConcepto { get; set; }

        [JsonProperty("sala")]
        public string Sala { get; set; }

        [JsonProperty("inicio")]
        public string Inicio { get; set; }

        [JsonProperty("informacion")]
        public string Informacion { get; set; }

        [JsonProperty("cupo")]
        public string Cupo { get; set; }

        [JsonProperty("lista_espera")]
        public string ListaEspera { get; set; }
    }
}
