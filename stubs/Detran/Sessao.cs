// Part of the stand-in for the DETRAN services (not the real service): in-memory sessions keyed by a cookie,
// as the state sites keep captchas, JSF ViewStates and the like per visitor.
using System.Collections.Concurrent;

namespace Detran;

public static class Sessao
{
    public const string NomeCookie = "DETRANSESSAO";

    static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> sessoes = new();
    static readonly object chaveItem = new();

    /// <summary>The values of this visitor's session (created, with its Set-Cookie, on first use). The cookie's
    /// path is the request's first segment, the original host, so each state site keeps its own session like the
    /// real sites do. Call it before the response starts.</summary>
    public static ConcurrentDictionary<string, string> Obter(HttpContext ctx)
    {
        if (ctx.Items.TryGetValue(chaveItem, out var item) && item is ConcurrentDictionary<string, string> atual)
            return atual;

        var id = ctx.Request.Cookies[NomeCookie];
        if (string.IsNullOrEmpty(id) || id.Length > 64)
        {
            id = Guid.NewGuid().ToString("N");
            var host = Host(ctx);
            ctx.Response.Cookies.Append(NomeCookie, id, new CookieOptions
            {
                Path = host.Length == 0 ? "/" : "/" + host,
                HttpOnly = false, // the SC page hands document.cookie to the app
            });
        }
        var valores = sessoes.GetOrAdd(id, _ => new ConcurrentDictionary<string, string>());
        ctx.Items[chaveItem] = valores;
        return valores;
    }

    /// <summary>The original host this request was meant for: the first path segment ("" at the root).</summary>
    public static string Host(HttpContext ctx)
    {
        var caminho = ctx.Request.Path.Value ?? "";
        var partes = caminho.Split('/', StringSplitOptions.RemoveEmptyEntries);
        return partes.Length == 0 ? "" : partes[0];
    }
}
