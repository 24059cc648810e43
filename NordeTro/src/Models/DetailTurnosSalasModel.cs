/*
 * Maps a JSON object with sector, position, icon and state fields, each kept as the string the
 * server sends.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class DetailTurnosSalasModel
    {

        [JsonProperty("sector")]
        public string Sector { get; set; }

        [JsonProperty("posicion")]
        public string Posicion { get; set; }

        [JsonProperty("icono")]
        public string Icono { get; set; }

        [JsonProperty("estado")]
        public string Estado { get; set; }
    }
}
