using System;

namespace NordeTro.Services
{
    public static class Configuration
    {
        /// <summary>
        /// Address of the web service, from the setting NORDETRO_API. It must end with '/', since
        /// the request paths are resolved against it.
        /// </summary>
        public static string BaseUrl =>
            Environment.GetEnvironmentVariable("NORDETRO_API") ?? "http://127.0.0.1:5080/";
    }
}
