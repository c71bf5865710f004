/*
 * Builds a vehicle result from a chain of GETs: the lookup by plate and chassi or renavam, then
 * its impediments, then payments by the renavam the lookup returned, then each autuação and multa
 * fetched by sequence number. Every JSON call goes through ObterAsync on the shared client, whose
 * default headers are cleared once at the start. The responses, the two detail flags and the two
 * counts go to Resultados.MG.MontaResultado.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.MG;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class MG
    {
        public const string Server = "https://mgapp.detran.mg.gov.br";
        public const string ServerPagamentos = "https://www.detran.mg.gov.br";

        public static async Task<(List<Campo> campos, RetornoConsultaMGAppPorChassi.Objeto veiculo)> ConsultaVeiculoAsync(string placa, bool porChassi, string documento)
        {
            HttpClientHelper.HttpClient.DefaultRequestHeaders.Clear();

            // For example, "abc-1234" becomes "ABC1234" for every later URL.
            placa = placa.Replace("-", "").ToUpper();

            // documento goes under chassi or renavam according to porChassi. Null becomes an empty
            // string, and the value is then trimmed, upper-cased and URL-escaped.
            var consulta = await ObterAsync<RetornoConsultaMGAppPorChassi>($"{Server}/api/veiculo/consulta?placa={placa}&{(porChassi ? "chassi" : "renavam")}={Uri.EscapeDataString(documento?.Trim().ToUpper() ?? "")}");
            if (consulta.objeto.flag_erro != 0)
                throw new CheckPlacaException(consulta.objeto.mensagem_tela, false, false, false, false, false, false);

            var veiculo = consulta.objeto;

            var impedimentos = await ObterAsync<RetornoMGAppImpedimentos>($"{Server}/api/veiculo/impedimentos?placa={placa}");
            if (impedimentos.objeto.flag_erro != 0)
                throw new CheckPlacaException(impedimentos.objeto.mensagem, false, false, false, false, false, false);

            // This uses the renavam from the lookup response, so it must come after the lookup.
            // Its answer has no flag_erro check.
            var pagamentos = await ObterAsync<RetornoConsultaPorRenavam>($"{ServerPagamentos}/veiculos/situacao-do-veiculo/pagamentos?renavam={veiculo.renavam}");

            var autuacoes = new List<RetornoMGAppAutuacoes>();
            bool detalharAutuacoes = true;
            int qtdeAutuacoes = veiculo.autuacoes_outros_orgaos.ocorrencias.Count;
            // The bound starts at the occurrence count and is reset from each response's total.
            // With 1 occurrence and a total of 3, the loop runs sequencial 1 to 3; with no
            // occurrences it makes no request. On flag_erro the loop stops, details are marked off
            // and the count keeps its last value.
            for (int sequencial = 1; sequencial <= qtdeAutuacoes; sequencial++)
            {
                var autuacao = await ObterAsync<RetornoMGAppAutuacoes>($"{Server}/api/veiculo/autuacoes?placa={placa}&chassi={veiculo.chassi}&sequencial={sequencial}");
                if (autuacao.objeto.flag_erro != 0)
                {
                    detalharAutuacoes = false;
                    break;
                }
                qtdeAutuacoes = autuacao.objeto.quantidade_total_autuacao;
                autuacoes.Add(autuacao);
            }

            var multas = new List<RetornoMGAppMulta>();
            bool detalharMultas = true;
            int qtdeMultas = veiculo.multas_outros_orgaos.ocorrencias.Count;
            // This uses the same paging as the autuações loop, with quantidade_total_multas as the
            // total.
            for (int sequencial = 1; sequencial <= qtdeMultas; sequencial++)
            {
                var multa = await ObterAsync<RetornoMGAppMulta>($"{Server}/api/veiculo/multas?placa={placa}&chassi={veiculo.chassi}&sequencial={sequencial}");
                if (multa.objeto.flag_erro != 0)
                {
                    detalharMultas = false;
                    break;
                }
                qtdeMultas = multa.objeto.quantidade_total_multas;
                multas.Add(multa);
            }

            var campos = Resultados.MG.MontaResultado(pagamentos, null, consulta, impedimentos,
                detalharAutuacoes, qtdeAutuacoes, autuacoes, detalharMultas, qtdeMultas, multas);

            return (campos, veiculo);
        }

        private static async Task<T> ObterAsync<T>(string url)
        {
            var retorno = await HttpClientHelper.HttpClient.GetAsync(url);
            await retorno.EnsureSuccessStatusCodeAsync();

            return JsonConvert.DeserializeObject<T>(await retorno.Content.ReadAsStringAsync());
        }
    }
}
