/*
 * Holds the outcome of an API call: a success flag, an error message, a code and two further text
 * fields.
 */
namespace NordeTro.API.Models
{
    public class ResponseModel
    {
        public string errorMessage { get; set; }
        public string code { get; set; }
        public bool success { get; set; }
        public string messageSD { get; set; }
        public string statusCodeView { get; set; }
    }
}
