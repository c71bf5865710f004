/*
 * Posts plate and RENAVAM to a form page and returns the decoded HTML itself, leaving parsing to
 * the caller.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class RN
    {
        public const string Server = "http://www2.detran.rn.gov.br";

        public static async Task<string> ExecutaConsultaAsync(string placa, string renavam)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            // The page is requested as ISO-8859-1, and the body is decoded below with that charset
            // regardless of the response's declared encoding.
            client.DefaultRequestHeaders.Add("Accept-Charset", "ISO-8859-1");

            FormUrlEncodedContent content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("placa", placa),
                new KeyValuePair<string, string>("renavam", renavam)});

            var retorno = await client.PostAsync("http://www2.detran.rn.gov.br/servicos/consultaveiculo.asp", content);

            byte[] isoBytes = await retorno.Content.ReadAsByteArrayAsync();
            string pagina = WebUtility.HtmlDecode(Encoding.GetEncoding("ISO-8859-1").GetString(isoBytes, 0, isoBytes.Length));

            // An error status is tolerated when the body still contains the owner-name label. Only
            // an error status without it makes EnsureSuccessStatusCodeAsync throw.
            if (!retorno.IsSuccessStatusCode && !pagina.Contains("Nome do Proprietário"))
            {
                await retorno.EnsureSuccessStatusCodeAsync();
            }

            // This message raises an exception even under a success status.
            if (pagina.Contains("O veículo informado não é cadastrado no DETRAN"))
                throw new CheckPlacaException("O veículo informado não é cadastrado no DETRAN/RN ou as informações de Placa e Renavam não identificam o veículo corretamente.", false, false, false, false, false, false);

            return pagina;
        }
    }
}
