/*
 * Maps the card-and-contract reply of the web service through Newtonsoft.Json; each JsonProperty
 * holds the exact key of the reply, so the C# names may differ from it. Every value stays a
 * string, counts such as total_clases and asistencias included, so nothing is parsed here, and a
 * key absent from the reply leaves its property null.
 */
using Newtonsoft.Json;

namespace NordeTro.Models
{
    /// <summary>
    /// The member's card and contract. An empty Contrato means no current contract.
    /// </summary>
    public class ContratosModel
    {
        [JsonProperty("contrato")]
        public string Contrato { get; set; }

        [JsonProperty("nombre")]
        public string Nombre { get; set; }

        [JsonProperty("nrosocio")]
        public string Nrosocio { get; set; }

        [JsonProperty("categoria")]
        public string Categoria { get; set; }

        [JsonProperty("photo")]
        public string Photo { get; set; }

        [JsonProperty("vigenciah")]
        public string Vigenciah { get; set; }

        [JsonProperty("actividad")]
        public string Actividad { get; set; }

        /// <summary>
        /// The key keeps its underscore while the property drops it; the string decides the
        /// binding, not the property name.
        /// </summary>
        [JsonProperty("vigencia_contrato")]
        public string VigenciaContrato { get; set; }

        [JsonProperty("total_clases")]
        public string TotalClases { get; set; }

        [JsonProperty("asistencias")]
        public string Asistencias { get; set; }

        [JsonProperty("ultima_clase")]
        public string UltimaClase { get; set; }
    }
}
