/*
 * Looks up a vehicle by plate and renavam with one JSON GET to the ConsultaVeiculo API and
 * deserializes the body into Detran. The shared client's default headers are cleared and Accept is
 * set to JSON first.
 */
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models.MT;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class MT
    {
        public const string Server = "https://internet.detrannet.mt.gov.br";

        public static async Task<Detran> ExecutaConsultaAsync(string placa, string renavam)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Accept", "application/json");

            var retorno = await client.GetAsync($"{Server}/ConsultaVeiculo/api/veiculo?placa={placa}&renavam={renavam}");

            // This is checked before EnsureSuccessStatusCodeAsync, so a 404 becomes the not-found
            // message shown to the user.
            if (retorno.StatusCode == HttpStatusCode.NotFound)
                throw new CheckPlacaException("Veículo não encontrado. Verifique a placa e o Renavam informados.", false, false, false, false, false, false);

            await retorno.EnsureSuccessStatusCodeAsync();

            return JsonConvert.DeserializeObject<Detran>(await retorno.Content.ReadAsStringAsync());
        }
    }
}
