/*
 * Runs the CE lookup in two steps on the shared HttpClient: CarregaCaptchaAsync fetches the
 * captcha image, then DadosDeConsultaAsync posts the RENAVAM with the typed answer to veiculo.php.
 * Both calls use the client's cookie container, so cookies set by the captcha reply are sent with
 * the post. Resultados.CE.MontaResultado turns the HTML bytes into fields, and the result is
 * fitted into the six-list shape with every list but the second left empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class CE
    {
        public class DadosVeiculo
        {
            public string Placa { get; set; }
            public string MarcaModelo { get; set; }
            public string Pintura { get; set; }
            public string Municipio { get; set; }
            public string UF { get; set; }
        }

        public const string URL = "https://sistemas.detran.ce.gov.br/central";

        public static async Task<byte[]> CarregaCaptchaAsync()
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            // Adding the Ticks value to the query gives each captcha request a distinct URL.
            var retorno = await client.GetAsync($"{URL}/captcha.php?t={DateTime.Now.Ticks}");
            await retorno.EnsureSuccessStatusCodeAsync();

            return await retorno.Content.ReadAsByteArrayAsync();
        }

        // grupos.Item2..Item6: "Situação do Veículo", "Multas - Tramitação Indevida", "Notificações de Multas a Vencer",
        // "Notificações de Multas Vencidas", "Outras Multas". A página do DETRAN/CE traz tudo numa só lista (Resultados.CE).
        public static async Task<(Tuple<List<Campo>, List<Campo>, List<Campo>, List<Campo>, List<Campo>, List<Campo>> grupos, DadosVeiculo veiculo, string msg)> DadosDeConsultaAsync(string renavam, string captcha)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Accept-Charset", "ISO-8859-1");

            FormUrlEncodedContent content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("renavam", renavam),
                new KeyValuePair<string, string>("captcha", captcha)});

            var retorno = await client.PostAsync($"{URL}/veiculo.php", content);
            await retorno.EnsureSuccessStatusCodeAsync();

            var (campos, veiculo) = Resultados.CE.MontaResultado(await retorno.Content.ReadAsByteArrayAsync());

            // First throws InvalidOperationException when no field is labelled PLACA. The other
            // values come from the parsed vehicle, and UF is always CE.
            var dadosVeiculo = new DadosVeiculo
            {
                Placa = campos.First(x => x.Label == "PLACA").Valor,
                MarcaModelo = veiculo.MarcaModelo,
                Pintura = veiculo.Cor,
                Municipio = veiculo.Municipio,
                UF = "CE"
            };

            var vazia = new List<Campo>();

            // The same empty list instance fills five slots, so anything added to one would show
            // in all of them.
            return (Tuple.Create(vazia, campos, vazia, vazia, vazia, vazia), dadosVeiculo, null);
        }
    }
}
