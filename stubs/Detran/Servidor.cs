// Part of the stand-in for the DETRAN services (not the real service): builds the one local web server
// that answers for every state's DETRAN host. A request for scheme://host/path?query reaches it as
// /host/path?query; each class in namespace Detran.Estados with `public static void Mapear(WebApplication app)`
// maps the routes of its state's host(s).
using System.Reflection;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace Detran;

public static class Servidor
{
    public const string EnderecoPadrao = "http://127.0.0.1:5080";

    /// <summary>Builds the server: base routes plus every state's routes. Listens on EnderecoPadrao unless
    /// --urls (or ASPNETCORE_URLS) says otherwise.</summary>
    public static WebApplication Criar(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ApplicationName = typeof(Servidor).Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory,
        });
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls(EnderecoPadrao);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

        var app = builder.Build();

        // Server root and bare host: the app's reachability check probes these.
        app.MapMethods("/", new[] { "GET", "HEAD" }, () => Results.Text("Servidor substituto dos DETRAN (Check Placa)\n"));
        app.MapMethods("/{host}", new[] { "GET", "HEAD" }, (string host) => Results.Text($"{host}: servidor substituto\n"));

        foreach (var tipo in typeof(Servidor).Assembly.GetTypes()
                     .Where(t => t.IsClass && !t.IsNested && t.Namespace == "Detran.Estados")
                     .OrderBy(t => t.Name, StringComparer.Ordinal))
        {
            var mapear = tipo.GetMethod("Mapear", BindingFlags.Public | BindingFlags.Static, new[] { typeof(WebApplication) });
            mapear?.Invoke(null, new object[] { app });
        }
        return app;
    }

    /// <summary>Starts the server in-process (for tests) and returns it with its actual base address,
    /// e.g. "http://127.0.0.1:41234". Stop it with app.StopAsync() / DisposeAsync().</summary>
    public static async Task<(WebApplication app, string endereco)> IniciarAsync(string url = "http://127.0.0.1:0")
    {
        var app = Criar(new[] { "--urls", url });
        await app.StartAsync();
        var enderecos = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()?.Addresses;
        var endereco = enderecos?.FirstOrDefault() ?? url;
        return (app, endereco.TrimEnd('/'));
    }
}
