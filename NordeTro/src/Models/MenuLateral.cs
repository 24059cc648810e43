/*
 * A side-menu entry pairing a numeric id with a title and an image string.
 */
namespace NordeTro.Models
{
    public class MenuLateral
    {
        public int id { get; set; }
        public string TitleMenu { get; set; }
        public string ImageMenu { get; set; }
    }
}
