using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// Whether a live class can be joined (Habilita "1"), with the text to confirm or the reason why not.
    /// </summary>
    public class VivoModel
    {
        [JsonProperty("habilita")]
        public string Habilita { get; set; }

        [JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }
}
