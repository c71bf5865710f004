/*
 * Fetches vehicle data for a plate alone with one GET whose path carries the normalized plate and
 * "PE". An error message in the answer is turned into a CheckPlacaException.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models.PE;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class PE
    {
        public const string Server = "http://online7.detran.pe.gov.br";

        public static async Task<Detran> ConsultaVeiculoDadosAsync(string placa)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();

            // The plate loses its hyphens and is upper-cased, so "abc-1234" is sent as "ABC1234".
            var retorno = await client.GetAsync($"{Server}/WCFJsonVeiculo/JsonVeiculo.svc/ConsultaVeiculoDados/{placa.Replace("-", "").ToUpper()}/PE");
            await retorno.EnsureSuccessStatusCodeAsync();

            var detran = JsonConvert.DeserializeObject<Detran>(await retorno.Content.ReadAsStringAsync());

            // Only the first entry of ConsultaVeiculoDadosResult is examined, and a non-blank
            // message is thrown trimmed.
            if (!string.IsNullOrWhiteSpace(detran.ConsultaVeiculoDadosResult[0].MensagemErro))
                throw new CheckPlacaException(detran.ConsultaVeiculoDadosResult[0].MensagemErro.Trim(), false, false, false, false, false, false);

            return detran;
        }
    }
}
