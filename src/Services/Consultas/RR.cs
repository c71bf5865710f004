/*
 * Loads a vehicle in two GETs that share one path: the vehicle data first, then its /debitos,
 * combined into one DetranRR. The plate is normalized once and reused in both URLs, and the shared
 * client's headers are cleared beforehand.
 */
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models.RR;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class RR
    {
        public const string Server = "https://sistemas.detran.rr.gov.br";

        public static async Task<DetranRR> ConsultaVeiculoAsync(string placa, string renavam)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();

            placa = placa.Replace("-", "").ToUpper();

            var retorno = await client.GetAsync($"{Server}/consultaveiculo/api/veiculos/{placa}/{renavam}");

            // Only the first request maps a 404 to the not-found message. The debitos request is
            // made only after the vehicle was found.
            if (retorno.StatusCode == HttpStatusCode.NotFound)
                throw new CheckPlacaException("Veículo não encontrado. Verifique a placa e o Renavam informados.", false, false, false, false, false, false);

            await retorno.EnsureSuccessStatusCodeAsync();

            var detran = new DetranRR { DadosVeiculo = JsonConvert.DeserializeObject<DadosVeiculo>(await retorno.Content.ReadAsStringAsync()) };

            retorno = await client.GetAsync($"{Server}/consultaveiculo/api/veiculos/{placa}/{renavam}/debitos");
            await retorno.EnsureSuccessStatusCodeAsync();

            // Debits are parsed with ConsultarDebitosVeiculo.FromJson rather than with
            // JsonConvert.
            detran.DebitosVeiculo = ConsultarDebitosVeiculo.FromJson(await retorno.Content.ReadAsStringAsync());

            return detran;
        }
    }
}
