/*
 * Queries a web API for a vehicle's situation by plate, and for its licensing, lien and fines by
 * Renavam; each answer arrives as a list of named sections. The four public calls differ only in
 * their URL template and share one private request helper, so callers tell success from a
 * not-found answer by which element of the returned pair is null.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Flurl.Http;
using Veiculos.BA.Services.Models;

namespace Veiculos.BA.Services
{
    public static class Consultas
    {
        public const string Servidor = "https://api.detran.ba.gov.br";
        public const string UrlSituacao = Servidor + "/veiculo/situacao/{0}";
        public const string UrlLicenciamento = Servidor + "/veiculo/{0}/licenciamento";
        public const string UrlGravame = Servidor + "/veiculo/{0}/gravame";
        public const string UrlMultas = Servidor + "/veiculo/{0}/multas";

        public static Task<(Resultado resultado, List<Secao> situacao)> SituacaoVeiculoAsync(string placa) => ConsultaAsync(UrlSituacao, placa);

        public static Task<(Resultado resultado, List<Secao> licenciamento)> LicenciamentoAsync(string renavam) => ConsultaAsync(UrlLicenciamento, renavam);

        public static Task<(Resultado resultado, List<Secao> gravame)> GravameAsync(string renavam) => ConsultaAsync(UrlGravame, renavam);

        public static Task<(Resultado resultado, List<Secao> multas)> MultasAsync(string renavam) => ConsultaAsync(UrlMultas, renavam);

        // Sucesso: (null, seções). Placa/Renavam não encontrado (404): ({mensagem}, null). Demais erros e o timeout sobem.
        private static async Task<(Resultado, List<Secao>)> ConsultaAsync(string url, string chave)
        {
            try
            {
                // The key is trimmed and URL-encoded before it fills the {0} slot, so " abc 1234"
                // becomes .../situacao/abc+1234 because WebUtility.UrlEncode turns spaces into
                // plus signs; a null key throws here. WithTimeout(30) is in seconds.
                var secoes = await string.Format(url, WebUtility.UrlEncode(chave.Trim()))
                                         .WithTimeout(30)
                                         .GetJsonAsync<List<Secao>>()
                                         .ConfigureAwait(false);

                return (null, secoes);
            }
            catch (FlurlHttpException ex) when (ex.Call.HttpStatus == HttpStatusCode.NotFound)
            {
                return (await ex.GetResponseJsonAsync<Resultado>().ConfigureAwait(false), null);
            }
        }
    }
}
