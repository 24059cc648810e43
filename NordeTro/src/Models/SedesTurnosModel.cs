using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// A branch of the club. Sede is numeric text, parsed to int where a picker needs a key.
    /// </summary>
    public class SedesTurnosModel
    {
        [JsonProperty("sede")]
        public string Sede { get; set; }

        [JsonProperty("sede_nombre")]
        public string Sede_nombre { get; set; }

        [JsonProperty("sede_domicilio")]
        public string Sede_domicilio { get; set; }

        [JsonProperty("sede_logo")]
        public string Sede_logo { get; set; }

        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageConvert { get; set; }
    }
}
