using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// A training plan (tipo "1") or a workout of the day (tipo "2").
    /// </summary>
    public class PlanEntrenamiento
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("plan")]
        public string Plan { get; set; }

        [JsonProperty("objetivo")]
        public string Objetivo { get; set; }

        [JsonProperty("observaciones")]
        public string Observaciones { get; set; }

        [JsonProperty("imagen")]
        public string Imagen { get; set; }

        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageBase { get; set; }
    }
}
