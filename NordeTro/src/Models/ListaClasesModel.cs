/*
 * Describes one class from JSON: its date, time, instructor, link, photo and texts. The same type
 * is also mapped to a local SQLite table.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    public class ListaClasesModel
    {
        /// <summary>
        /// Clase is both a JSON key and the SQLite primary key, so two classes with the same Clase
        /// value cannot be stored as separate rows.
        /// </summary>
        [JsonProperty("clase")]
        [SQLite.PrimaryKey]
        public string Clase { get; set; }

        [JsonProperty("fecha")]
        public string Fecha { get; set; }

        [JsonProperty("hora")]
        public string Hora { get; set; }

        [JsonProperty("instructor")]
        public string Instructor { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("photo")]
        public string Photo { get; set; }

        [JsonProperty("subtitulo")]
        public string Subtitulo { get; set; }

        [JsonProperty("descripcion")]
        public string Descripcion { get; set; }

        /// <summary>
        /// This member and the next two are ignored by both SQLite and JSON, so they are never
        /// stored or deserialized and start as null or 0.
        /// </summary>
        [SQLite.Ignore]
        [JsonIgnore]
        public Xamarin.Forms.ImageSource ImageConvert { get; set; }

        [SQLite.Ignore]
        [JsonIgnore]
        public int Alto { get; set; }

        [SQLite.Ignore]
        [JsonIgnore]
        public int Ancho { get; set; }

    }
}
