using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// A part of a plan. It shows its image when it has one, else its text.
    /// </summary>
    public class SubPlanEntrenamiento
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("plan")]
        public string Plan { get; set; }

        [JsonProperty("imagen")]
        public string Imagen { get; set; }

        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageConvert { get; set; }

        [JsonIgnore]
        public bool IsVisibleImage { get; set; }

        [JsonIgnore]
        public bool IsVisibleText { get; set; }
    }
}
