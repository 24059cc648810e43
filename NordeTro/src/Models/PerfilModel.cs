/*
 * Maps the profile reply of the web service through Newtonsoft.Json; each JsonProperty holds the
 * reply's key, so the C# names can differ without breaking deserialization. All values are
 * strings, birth date and points included, and a key absent from the reply leaves its property
 * null. PerfilViewModel shows the whole object and decodes Photo as base64 only when it is not
 * "default".
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// The member's profile as the service sends it; Photo is "default" when there is none.
    /// </summary>
    public class PerfilModel
    {
        [JsonProperty("nombre")]
        public string Nombre { get; set; }

        [JsonProperty("nrosocio")]
        public string Nrosocio { get; set; }

        [JsonProperty("categoria")]
        public string Categoria { get; set; }

        [JsonProperty("photo")]
        public string Photo { get; set; }

        [JsonProperty("sistema_puntos_categoria")]
        public string Sistema_puntos_categoria { get; set; }

        [JsonProperty("sistema_puntos_vigencia")]
        public string Sistema_puntos_vigencia { get; set; }

        [JsonProperty("sistema_puntos_puntos")]
        public string Sistema_puntos_puntos { get; set; }

        [JsonProperty("domicilio")]
        public string Domicilio { get; set; }

        [JsonProperty("telefono")]
        public string Telefono { get; set; }

        [JsonProperty("celular")]
        public string Celular { get; set; }

        [JsonProperty("fechanacimiento")]
        public string Fechanacimiento { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
