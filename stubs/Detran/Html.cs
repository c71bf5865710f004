// Part of the stand-in for the DETRAN services (not the real service): small helpers for the pages the
// state sites render (ISO-8859-1 HTML, escaping, Brazilian number formats).
using System.Globalization;
using System.Text;

namespace Detran;

public static class Html
{
    public static readonly Encoding Latin1 = Encoding.Latin1;

    static readonly NumberFormatInfo FormatoBr = new() { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };

    /// <summary>The page as text/html in ISO-8859-1 (characters outside it become '?').</summary>
    public static IResult Iso88591(string html, int status = 200) => new Pagina(Latin1.GetBytes(html), status);

    /// <summary>Escapes &amp; &lt; &gt; " only; accented letters stay as they are (the page's charset holds them).</summary>
    public static string Texto(string? s) =>
        (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

    /// <summary>1234.5 → "1.234,50".</summary>
    public static string Reais(decimal valor) => valor.ToString("N2", FormatoBr);

    sealed class Pagina(byte[] corpo, int status) : IResult
    {
        public Task ExecuteAsync(HttpContext ctx)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/html; charset=ISO-8859-1";
            ctx.Response.ContentLength = corpo.Length;
            return ctx.Response.Body.WriteAsync(corpo).AsTask();
        }
    }
}
