/*
 * Fetches two HTML pages for a plate and renavam, debitos and then multas, and returns both as
 * decoded text for the caller to parse. The shared client's headers are cleared and Accept-Charset
 * is set before either request.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class MS
    {
        public const string Server = "https://www.meudetran.ms.gov.br";

        public static async Task<(string debitos, string multas)> ExecutaConsultaAsync(string placa, string renavam)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Accept-Charset", "ISO-8859-1");

            var debitos = await PaginaAsync(client, $"{Server}/veiculo/debitos.php?placa={placa}&renavam={renavam}");

            // The not-found text is only searched for in the debitos page, so the multas request
            // is made only for a vehicle that was found.
            if (debitos.Contains("Veículo não encontrado"))
                throw new CheckPlacaException("Veículo não encontrado. Verifique a placa e o Renavam informados.", false, false, false, false, false, false);

            var multas = await PaginaAsync(client, $"{Server}/veiculo/multas.php?placa={placa}&renavam={renavam}");

            return (debitos, multas);
        }

        private static async Task<string> PaginaAsync(HttpClient client, string url)
        {
            var retorno = await client.GetAsync(url);

            await retorno.EnsureSuccessStatusCodeAsync();

            byte[] isoBytes = await retorno.Content.ReadAsByteArrayAsync();

            // The bytes are decoded as ISO-8859-1 and then HTML entities are resolved, so
            // "&eacute;" in a page yields "é".
            return WebUtility.HtmlDecode(Encoding.GetEncoding("ISO-8859-1").GetString(isoBytes, 0, isoBytes.Length));
        }
    }
}
