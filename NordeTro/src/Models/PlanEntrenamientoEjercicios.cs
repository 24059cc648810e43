using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// One exercise of a plan part. Video holds the link of its video or GIF, empty when it has only an image.
    /// </summary>
    public class PlanEntrenamientoEjercicios
    {
        [JsonProperty("ejercicio")]
        public string Ejercicio { get; set; }

        [JsonProperty("etapa")]
        public string Etapa { get; set; }

        [JsonProperty("series")]
        public string Series { get; set; }

        [JsonProperty("repeticiones")]
        public string Repeticiones { get; set; }

        [JsonProperty("peso")]
        public string Peso { get; set; }

        [JsonProperty("tiempo")]
        public string Tiempo { get; set; }

        [JsonProperty("pausa")]
        public string Pausa { get; set; }

        [JsonProperty("comentario")]
        public string Comentario { get; set; }

        [JsonProperty("video")]
        public string Video { get; set; }

        [JsonProperty("imagen")]
        public string Imagen { get; set; }

        [JsonProperty("color")]
        public string Color { get; set; }

        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageConvert { get; set; }

        [JsonIgnore]
        public int Ancho { get; set; }

        [JsonIgnore]
        public int Alto { get; set; }
    }
}
