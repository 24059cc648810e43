// Stand-in for the phone: starts the app on this machine. On a phone the Android head (its
// MainActivity) does this; here the web service stand-in is started too unless NORDETRO_API is set.
using System;
using System.Threading.Tasks;
using NordeTroApi;

namespace PhoneHost
{
    public static class Program
    {
        public static async Task<int> Main()
        {
            Phone.Init();
            ApiServer api = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NORDETRO_API")))
            {
                api = ApiServer.Start("http://127.0.0.1:0");
                Environment.SetEnvironmentVariable("NORDETRO_API", api.BaseUrl);
            }
            var app = new NordeTro.App();
            Phone.Start(app);
            Phone.WaitIdle();
            Console.Write(Phone.Describe());
            if (api != null) await api.DisposeAsync();
            return 0;
        }
    }
}
