namespace NordeTro.Helpers
{
    public static class HtmlHelper
    {
        /// <summary>
        /// An HTML page that shows the image at url in the given size. A WebView plays a GIF shown
        /// this way, which an Image does not.
        /// </summary>
        public static string getHtml(string url, int ancho, int alto)
        {
            return "<html><body style=\"margin:0;padding:0\">" +
                $"<img src=\"{url}\" width=\"{ancho}\" height=\"{alto}\" />" +
                "</body></html>";
        }
    }
}
