// Stand-in for Plugin.Connectivity (not the real plug-in): reachability is an HTTP request to the host, or,
// when CHECKPLACA_SERVIDOR is set, to that server's /host path.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }

        Task<bool> IsRemoteReachable(string host, TimeSpan timeout);
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Conectividade();

        private class Conectividade : IConnectivity
        {
            /// <summary>
            /// This stub always reports a connection, unlike Plugin.Connectivity, which reflects
            /// the device's actual network state.
            /// </summary>
            public bool IsConnected => true;

            public async Task<bool> IsRemoteReachable(string host, TimeSpan timeout)
            {
                var uri = new Uri(host.Contains("://") ? host : "http://" + host);
                var servidor = Environment.GetEnvironmentVariable("CHECKPLACA_SERVIDOR");
                var destino = string.IsNullOrWhiteSpace(servidor) ? uri.GetLeftPart(UriPartial.Authority) : $"{servidor.TrimEnd('/')}/{uri.Host}";

                try
                {
                    using (var cliente = new HttpClient { Timeout = timeout })
                        await cliente.GetAsync(destino).ConfigureAwait(false);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
