using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// One account of a member in one club, as the service sends it and as it is stored on the
    /// device after login. StatusCode stays text here, so success is the string "200".
    /// </summary>
    public class UsuarioModel
    {
        [JsonProperty("client")]
        public string Client { get; set; }

        [JsonProperty("idusuario")]
        public string IdUser { get; set; }

        [JsonProperty("sede")]
        public string Sede { get; set; }

        [JsonProperty("dni")]
        public string DNI { get; set; }

        [JsonProperty("nombreapp")]
        public string NombreApp { get; set; }

        [JsonProperty("logo")]
        public string Logo { get; set; }

        [JsonProperty("ondemand_logo")]
        public string OnDemandLogo { get; set; }

        [JsonProperty("beneficio_logo")]
        public string Beneficio_Logo { get; set; }

        [JsonProperty("beneficio_color")]
        public string Beneficio_Color { get; set; }

        [JsonProperty("beneficio_color_carnet")]
        public string Beneficio_Color_Carnet { get; set; }

        [JsonProperty("beneficio_color_texto")]
        public string Beneficio_Color_Texto { get; set; }

        /// <summary>
        /// The member's "remember me" choice at login; the app opens on the main page only when it
        /// is set.
        /// </summary>
        [JsonProperty("isremember")]
        public bool IsRemember { get; set; }

        [JsonProperty("status_code")]
        public string StatusCode { get; set; }

        [JsonProperty("mensaje")]
        public string Mensaje { get; set; }

        [SQLite.Ignore]
        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageConvert { get; set; }

        [SQLite.Ignore]
        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageLogoConvert { get; set; }
    }
}
