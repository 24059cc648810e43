/*
 * One home-screen item from JSON with an id, title, image string and link.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NordeTro.Models
{
    public class HomeModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("titulo")]
        public string Titulo { get; set; }

        [JsonProperty("imagen")]
        public string Imagen { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// Skipped by JSON, so it stays null after deserialization until code assigns it.
        /// </summary>
        [JsonIgnore]
        public ImageSource ImagenConvert { get; set; }

    }
}
