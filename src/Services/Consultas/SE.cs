/*
 * Runs a captcha-protected lookup. CarregaCaptchaAsync returns the captcha image bytes;
 * ConsultarPlacaAsync then posts renavam, security code and the typed captcha, reads the debitos
 * page, and stores the built fields and vehicle summary in Settings. Both pages pass through
 * PaginaAsync, which decodes them and turns an error box in the HTML into an exception. All three
 * methods use the shared client and clear its default headers first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class SE
    {
        public const string Server = "https://seguro.detran.se.gov.br";

        public static async Task<byte[]> CarregaCaptchaAsync()
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            // The tick count makes each captcha URL distinct.
            var retorno = await client.GetAsync($"{Server}/veiculo/captcha.asp?t={DateTime.Now.Ticks}");
            await retorno.EnsureSuccessStatusCodeAsync();

            return await retorno.Content.ReadAsByteArrayAsync();
        }

        // Consulta o veículo e os débitos, monta o resultado (Resultados.SE) e o guarda em Settings; devolve a situação dos débitos.
        public static async Task<string> ConsultarPlacaAsync(string renavam, string cdSeguranca, string captcha)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Accept-Charset", "ISO-8859-1");

            FormUrlEncodedContent content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("renavam", renavam),
                new KeyValuePair<string, string>("codigoSeguranca", cdSeguranca),
                new KeyValuePair<string, string>("captcha", captcha)});

            // The debitos GET is started only after this page has been read and has passed the
            // error check, because its call sits on the next statement. Its URL carries no renavam
            // of its own.
            var sobreVeiculo = await PaginaAsync(client.PostAsync($"{Server}/veiculo/consulta.asp", content));
            var debitos = await PaginaAsync(client.GetAsync($"{Server}/veiculo/debitos.asp"));

            var (campos, veiculo) = Resultados.SE.MontaResultado(sobreVeiculo, debitos);
            // The result is SEM DÉBITOS only when some field's Valor equals the no-debt text
            // exactly. Any other result, including having no such field, gives COM DÉBITOS.
            var situacao = campos.Any(x => x.Valor == "NENHUM DÉBITO ENCONTRADO") ? "SEM DÉBITOS" : "COM DÉBITOS";

            var denatran = Settings.ConsultaSinesp.ParaConsulta();

            denatran.Renavam = renavam;
            denatran.CdSeguranca = cdSeguranca;
            denatran.MarcaModelo = veiculo.MarcaModelo;
            denatran.AnoFabricacaoModelo = veiculo.AnoFabricacaoModelo;
            denatran.Cor = veiculo.Cor;
            denatran.Municipio = veiculo.Municipio;
            denatran.Estado = "SE";
            denatran.Situacao = situacao;
            denatran.TargetType = typeof(Views.SEConsultaPage).FullName;

            Settings.ConsultaSinesp = denatran;

            // The result is keyed by the placa already held in the ConsultaSinesp copy, because
            // this method receives no plate.
            Settings.InformacoesAdicionais = new ResultadoConsulta(denatran.Placa, "SE")
            {
                Campos = campos,
                DataHoraConsulta = DateTime.UtcNow
            };

            return situacao;
        }

        private static async Task<string> PaginaAsync(Task<HttpResponseMessage> requisicao)
        {
            var retorno = await requisicao;
            await retorno.EnsureSuccessStatusCodeAsync();

            byte[] isoBytes = await retorno.Content.ReadAsByteArrayAsync();
            string pagina = WebUtility.HtmlDecode(Encoding.GetEncoding("ISO-8859-1").GetString(isoBytes, 0, isoBytes.Length));

            // Singleline lets the message span lines, and the lazy group stops at the first
            // closing div, so only the first msgErro box is reported.
            var erro = Regex.Match(pagina, "<div class=\"msgErro\">(?<mensagem>.*?)</div>", RegexOptions.Singleline);
            if (erro.Success)
                throw new CheckPlacaException(erro.Groups["mensagem"].Value.Trim());

            return pagina;
        }
    }
}
