using System;
using System.IO;
using Xamarin.Forms;

namespace NordeTro.Helpers
{
    public static class ImageConvert
    {
        /// <summary>
        /// Turns an image sent as base64 text into an ImageSource; null or empty text gives null.
        /// </summary>
        public static ImageSource ConvertToBase(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return null;
            }
            byte[] bytes = Convert.FromBase64String(base64);
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }
    }
}
