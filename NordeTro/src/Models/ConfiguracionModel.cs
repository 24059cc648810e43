/*
 * Holds the client, player, token and status code read from JSON, each kept as a string under its
 * lowercase or snake_case key.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class ConfiguracionModel
    {
        [JsonProperty("client")]
        public string Client { get; set; }

        [JsonProperty("player")]
        public string Player { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("status_code")]
        public string StatusCode { get; set; }
    }
}
