/*
 * One organization area from JSON; ContactoPageViewModel parses Id with int.Parse, so it must hold
 * digits.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class ContactoModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("sector")]
        public string Sector { get; set; }
    }
}
