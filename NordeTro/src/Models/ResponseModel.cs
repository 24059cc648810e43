using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// Reply to a request; status_code 200 is success, and mensaje says what happened.
    /// </summary>
    public class ResponseModel
    {
        [JsonProperty("status_code")]
        public int StatusCode { get; set; }

        [JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }
}
