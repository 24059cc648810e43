/*
 * One survey entry from the server's survey list, with its id, title and already-voted marker kept
 * as strings.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class ExperienciasModel
    {
        [JsonProperty("idEncuesta")]
        public string IdEncuesta { get; set; }

        [JsonProperty("titulo")]
        public string Titulo { get; set; }

        [JsonProperty("yavoto")]
        public string YaVoto { get; set; }

        /// <summary>
        /// Excluded from JSON, so deserialization leaves it false until code sets it.
        /// </summary>
        [JsonIgnore]
        public bool IsVisible { get; set; }
    }
}
