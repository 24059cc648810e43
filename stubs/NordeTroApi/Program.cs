// Stand-in for the app's web service (the pnl/... endpoints), which can't be had here: the server to start in-process (tests, phone stand-in) or standalone.
using System.Runtime.InteropServices;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace NordeTroApi;

public sealed class ApiServer : IAsyncDisposable
{
    readonly WebApplication app;
    public string BaseUrl { get; }
    public Store Store { get; }

    ApiServer(WebApplication app, Store store, string baseUrl) { this.app = app; Store = store; BaseUrl = baseUrl; }

    // url such as "http://127.0.0.1:0" (0 picks a free port). Every server gets a fresh Store from data.json next to the assembly.
    public static ApiServer Start(string url)
    {
        var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        Endpoints.Map(app, store);
        app.StartAsync().GetAwaiter().GetResult();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return new ApiServer(app, store, address.TrimEnd('/') + "/");
    }

    public async ValueTask DisposeAsync() { await app.StopAsync(); await app.DisposeAsync(); }
}

public static class Program
{
    public static async Task Main(string[] args)
    {
        var url = "http://127.0.0.1:5080/";
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--urls") url = args[i + 1];
        await using var server = ApiServer.Start(url);
        Console.WriteLine("NordeTroApi escuchando en " + server.BaseUrl + " (Ctrl+C para terminar)");
        var stop = new TaskCompletionSource();
        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.TrySetResult(); });
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.TrySetResult(); });
        await stop.Task;
    }
}
