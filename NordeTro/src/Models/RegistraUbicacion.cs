using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// Reply to a location report.
    /// </summary>
    public class RegistraUbicacion
    {
        [JsonProperty("status_code")]
        public int StatusCode { get; set; }

        [JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }
}
