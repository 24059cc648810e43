using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// One type of on-demand class. Id is sent back as the clase of its video list.
    /// </summary>
    public class OnDemandClasesModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("clase")]
        public string Clase { get; set; }

        [JsonProperty("photo")]
        public string Photo { get; set; }

        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageConvert { get; set; }
    }
}
