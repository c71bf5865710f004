/*
 * Looks up a vehicle by plate and renavam with one JSON GET and deserializes the body into
 * DetranMA. It uses the shared HttpClientHelper client, so it first clears that client's default
 * headers and then sets Accept itself.
 */
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models.MA;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class MA
    {
        public const string Server = "https://www.detran.ma.gov.br";

        public static async Task<DetranMA> ExecutaConsultaAsync(string placa, string renavam)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Accept", "application/json");

            var retorno = await client.GetAsync($"{Server}/api/consultaveiculo?placa={placa}&renavam={renavam}");

            // This is tested before EnsureSuccessStatusCodeAsync, so a 404 always surfaces as this
            // user-facing not-found message.
            if (retorno.StatusCode == HttpStatusCode.NotFound)
                throw new CheckPlacaException("Veículo não encontrado. Verifique a placa e o Renavam informados.", false, false, false, false, false, false);

            await retorno.EnsureSuccessStatusCodeAsync();

            return JsonConvert.DeserializeObject<DetranMA>(await retorno.Content.ReadAsStringAsync());
        }
    }
}
