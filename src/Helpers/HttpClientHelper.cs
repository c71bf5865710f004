/*
 * Sends all HTTP traffic through one redirecting handler. The shared HttpClient wraps a
 * cookie-keeping HttpClientHandler in Redirecionador, and at module load Flurl gets a factory that
 * wraps its own handlers the same way. When CHECKPLACA_SERVIDOR is set, each absolute request URI
 * is rewritten onto that server; an unset or blank variable, or a relative URI, passes through
 * unchanged. HttpContentAsJson turns an object into a UTF-8 application/json body with Json.NET.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Flurl.Http;
using Flurl.Http.Configuration;
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Helpers
{
    public static class HttpClientHelper
    {
        public static HttpClient HttpClient { get; } = new HttpClient(new Redirecionador(new HttpClientHandler { CookieContainer = new CookieContainer(), UseCookies = true }));

        public static HttpContent HttpContentAsJson(object objeto) => new StringContent(JsonConvert.SerializeObject(objeto), Encoding.UTF8, "application/json");

        // CHECKPLACA_SERVIDOR (ex.: http://127.0.0.1:5080) leva scheme://host[:porta]/caminho?query para $CHECKPLACA_SERVIDOR/host/caminho?query.
        public static Uri Redireciona(Uri uri)
        {
            // The variable is read on every request, so a change to it applies from the next call.
            var servidor = Environment.GetEnvironmentVariable("CHECKPLACA_SERVIDOR");

            if (string.IsNullOrWhiteSpace(servidor) || uri == null || !uri.IsAbsoluteUri)
                return uri;

            return new Uri($"{servidor.TrimEnd('/')}/{uri.Host}{uri.PathAndQuery}");
        }

        /// <summary>
        /// Runs once when the assembly loads, before any Flurl call from it. The attribute it needs
        /// is declared at the end of this file.
        /// </summary>
        [ModuleInitializer]
        internal static void ConfiguraFlurl() => FlurlHttp.Configure(c => c.HttpClientFactory = new FabricaHttpClient());

        private class FabricaHttpClient : DefaultHttpClientFactory
        {
            public override HttpMessageHandler CreateMessageHandler() => new Redirecionador(base.CreateMessageHandler());
        }

        private class Redirecionador : DelegatingHandler
        {
            public Redirecionador(HttpMessageHandler interno) : base(interno)
            {
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // The original URI is kept because the cookie container matches cookies by host;
                // looked up under the redirected server's host, they would not be found.
                var original = request.RequestUri;
                request.RequestUri = Redireciona(original);

                // Cookies kept for the original host (Flurl's WithCookie puts them there) go along to the server.
                if (request.RequestUri != original && InnerHandler is HttpClientHandler h && h.UseCookies && h.CookieContainer.GetCookieHeader(original) is var c && c.Length > 0)
                    request.Headers.TryAddWithoutValidation("Cookie", c);

                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
