/*
 * Looks up a vehicle by plate and renavam with one JSON GET, deserializes the body into DetranRS,
 * and then raises any error message the body carries. The shared client's headers are cleared and
 * Accept is set before the call.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models.RS;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class RS
    {
        public const string Server = "https://pcsdetran.rs.gov.br";

        public static async Task<DetranRS> ExecutaConsultaAsync(string placa, string renavam)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Accept", "application/json");

            var retorno = await client.GetAsync($"{Server}/consultaveiculo/api/veiculo?placa={placa}&renavam={renavam}");

            await retorno.EnsureSuccessStatusCodeAsync();

            var detran = JsonConvert.DeserializeObject<DetranRS>(await retorno.Content.ReadAsStringAsync());

            // Three error fields are checked in this order, and the first non-blank one is thrown.
            // A missing Licenciamento or AutoInfracao counts as no error because of the
            // null-conditional access.
            if (!string.IsNullOrWhiteSpace(detran.ErroControle))
                throw new CheckPlacaException(detran.ErroControle, false, false, false, false, false, false);

            if (!string.IsNullOrWhiteSpace(detran.Licenciamento?.MensagemErro))
                throw new CheckPlacaException(detran.Licenciamento.MensagemErro, false, false, false, false, false, false);

            if (!string.IsNullOrWhiteSpace(detran.AutoInfracao?.Msg))
                throw new CheckPlacaException(detran.AutoInfracao.Msg, false, false, false, false, false, false);

            return detran;
        }
    }
}
