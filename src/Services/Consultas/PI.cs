/*
 * Queries a JSF licensing form for a vehicle's fees, fines and IPVA instalments, scraping the HTML
 * replies with regular expressions into Campo lists numbered by a running order.
 * CarregaCaptchaAsync must run first. It loads the form page, stores its javax.faces.ViewState
 * token in the static _viewState field, and returns the captcha image bytes. ExecutaConsulta1Async
 * then posts plate, RENAVAM and the typed captcha text with that token. ExecutaConsulta2Async
 * posts a second AJAX action that carries only the same token. Because the token lives in one
 * static field, each new CarregaCaptchaAsync call replaces the token both later posts send.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class PI
    {
        public const string Server = "http://taxas.detran.pi.gov.br";

        /// <summary>
        /// Holds the view token copied from the form page. It is null until CarregaCaptchaAsync
        /// runs, and becomes an empty string if the page held no matching hidden field.
        /// </summary>
        private static string _viewState;

        public static async Task<byte[]> CarregaCaptchaAsync()
        {
            var client = HttpClientHelper.HttpClient;

            // Drops any default headers previously set on this client, so the page and captcha
            // requests go out without them.
            client.DefaultRequestHeaders.Clear();
            var retorno = await client.GetAsync("http://taxas.detran.pi.gov.br/licenciamento/index.jsf");
            retorno.EnsureSuccessStatusCode();

            // The lazy group captures the text between value=" and the first quote followed by
            // autocomplete="off". If the markup differs, Match fails quietly and
            // Groups["viewstate"].Value is an empty string rather than an exception.
            _viewState = Regex.Match(await retorno.Content.ReadAsStringAsync(), "id=\"javax.faces.ViewState\" value=\"(?<viewstate>.*?)\" autocomplete=\"off\"").Groups["viewstate"].Value;

            // Gives each captcha request a distinct query string. Day and month names come from
            // the current culture. In "A\MT" the M is escaped and A and T are not format
            // specifiers, so the literal text AMT appears before the year.
            string horario = DateTime.Now.ToString("ddd MMM dd HH:mm:ss A\\MT yyyy");
            // The raw image bytes are returned to the caller, which shows them and later passes
            // the typed letters to ExecutaConsulta1Async as captchaTexto.
            return await client.GetByteArrayAsync($"http://taxas.detran.pi.gov.br/Captcha.jpg?p={horario}");
        }

        /// <summary>
        /// Submits the form as a partial AJAX request, turns known error texts into
        /// CheckPlacaException, normalises the markup, and extracts the header fields, fee rows and
        /// fine rows. Entries are numbered consecutively from 1.
        /// </summary>
        public static async Task<List<Campo>> ExecutaConsulta1Async(string placa, string renavam, string captchaTexto)
        {
            var client = HttpClientHelper.HttpClient;

            // The javax.faces fields reproduce the AJAX submit of botaoConsultar. selectExercicio
            // is always the current year from the local clock, so no other year can be queried.
            FormUrlEncodedContent content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("javax.faces.partial.ajax", "true"),
                new KeyValuePair<string, string>("javax.faces.source", "botaoConsultar"),
                new KeyValuePair<string, string>("javax.faces.partial.execute", "formLicenciamento"),
                new KeyValuePair<string, string>("javax.faces.partial.render", "formLicenciamento"),
                new KeyValuePair<string, string>("botaoConsultar", "botaoConsultar"),
                new KeyValuePair<string, string>("formLicenciamento", "formLicenciamento"),
                new KeyValuePair<string, string>("inputPlaca", placa),
                new KeyValuePair<string, string>("inputRenavam", renavam),
                new KeyValuePair<string, string>("selectExercicio", DateTime.Now.Year.ToString()),
                new KeyValuePair<string, string>("inputCaptcha", captchaTexto),
                new KeyValuePair<string, string>("javax.faces.ViewState", _viewState)});

            var retorno = await client.PostAsync("http://taxas.detran.pi.gov.br/licenciamento/index.jsf", content);
            retorno.EnsureSuccessStatusCode();

            // Entities are decoded first, so the accented Portuguese messages and labels below
            // compare as plain characters.
            string pagina = WebUtility.HtmlDecode(await retorno.Content.ReadAsStringAsync());
            // Removes inputs, scripts, images, meta, link, form and anchor tags, the XML and
            // DOCTYPE headers, and styles. Without RegexOptions.Singleline the dot stops at line
            // breaks, so a script or style spanning several lines is not removed by this pattern.
            pagina = Regex.Replace(pagina, "<input .*?>|<input .*?/>|<script.*?</script>|<img .*?>|<img .*?/>|<meta .*?>|<meta .*?/>|<link .*?>|<link .*?/>|<form .*?>|</form>|<!DOCTYPE.*?>|<script .*?</script>|<a .*?</a>|<\\?xml.*?\\?>|<style.*?</style>", "");

            // The checks run in this order and the first text found wins, so a captcha mismatch is
            // reported before any other error. Every case passes false for all six flags.
            if (pagina.Contains("Letras informadas não conferem com a imagem"))
                throw new CheckPlacaException("Letras informadas não conferem com a imagem", false, false, false, false, false, false);
            if (pagina.Contains("Erro ao consultar o licenciamento"))
                throw new CheckPlacaException($"Erro ao consultar o licenciamento.{Environment.NewLine}Por favor, tente novamente.", false, false, false, false, false, false);
            if (pagina.Contains("RENAVAM invalido"))
                throw new CheckPlacaException("RENAVAM inválido", false, false, false, false, false, false);
            if (pagina.Contains("Não foi possível conectar-se com o Servidor de Licenciamento"))
                throw new CheckPlacaException($"Não foi possível conectar-se com o servidor de licenciamento.{Environment.NewLine}Por favor, tente novamente mais tarde.", false, false, false, false, false, false);

            // Each tag is cut down to its bare name so the extraction patterns can use fixed
            // strings such as "<td>". Prefix matching also catches longer names: a "<thead ...>"
            // tag becomes "<th>" on the "<th" line, and the later "<p" and "<i" lines rewrite any
            // remaining tag starting with those letters.
            pagina = Regex.Replace(pagina, "<body.*?>", "<body>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<td.*?>", "<td>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<tbody.*?>", "<tbody>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<span.*?>", "<span>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<label.*?>", "<label>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<table.*?>", "<table>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<tr.*?>", "<tr>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<th.*?>", "<th>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<div.*?>", "<div>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<h2.*?>", "<h2>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<strong.*?>", "<strong>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<p.*?>", "<p>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<i.*?>", "<i>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<tfoot.*?>", "<tfoot>", RegexOptions.IgnoreCase);

            // Reads the three header values from the label and paragraph layout. \s+ allows
            // whitespace between tags, but the captures cannot cross a line break. If nothing
            // matches, each group's Value is an empty string, and the three entries are still
            // added with empty values.
            var grupos = Regex.Match(pagina, "<div><label>\\s+Placa:</label>\\s+<div>\\s+<p>(?<placa>.*?)</p>\\s+</div>\\s+</div>\\s+<div><label>\\s+RENAVAM:</label>\\s+<div>\\s+<p>(?<renavam>.*?)</p>\\s+</div>\\s+</div>\\s+<div><label>\\s+Exercício:</label>\\s+<div>\\s+<p>(?<exercicio>.*?)</p>\\s+</div>\\s+</div>").Groups;

            var retornoLista = new List<Campo>();

            // ordem numbers entries in the order they are added. The second Campo argument marks
            // the section: 1 for the header, 2 for fees and 3 for fines. Trace: the header fields
            // take 1 to 3 and the fees title takes 4.
            int ordem = 0;
            retornoLista.Add(new Campo(++ordem, 1, "PLACA", grupos["placa"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            retornoLista.Add(new Campo(++ordem, 1, "RENAVAM", grupos["renavam"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            retornoLista.Add(new Campo(++ordem, 1, "EXERCÍCIO", grupos["exercicio"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

            retornoLista.Add(new Campo(++ordem, 2, null, "TAXAS DETRAN", TipoCampoEnum.Grupo, false));

            // Isolates the fee table, from the "Taxas DETRAN" title to the first closing tbody,
            // table and div. Singleline lets the capture span lines.
            var reTaxas = Regex.Match(pagina, "<div>Taxas DETRAN</div>(?<tabela>.*?)</tbody></table></div>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Each row expects a numeric index cell, then due date, fee type, description, year
            // and amount, followed by two ignored cells. Rows with a different cell layout do not
            // match and are skipped. If the table was not found, the input is empty and there are
            // zero matches.
            var matchesTaxas = Regex.Matches(reTaxas.Groups["tabela"].Value, "<tr><td>\\d+</td><td>(?<vencto>.*?)</td><td>(?<tipotaxa>.*?)</td><td>(?<descricao>.*?)</td><td>(?<exercicio>.*?)</td><td>(?<valor>.*?)</td><td>.*?</td><td>.*?</td></tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (matchesTaxas.Count == 0)
            {
                // No matched rows, whether from an empty table or a missing one, yields this
                // single entry.
                retornoLista.Add(new Campo(++ordem, 2, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (Match match in matchesTaxas)
                {
                    // Each fee adds five entries. With one matched row they take ordem 5 to 9: the
                    // description as a label-less line, then year, fee type, due date and amount.
                    retornoLista.Add(new Campo(++ordem, 2, null, match.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retornoLista.Add(new Campo(++ordem, 2, "EXERCÍCIO", match.Groups["exercicio"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 2, "TIPO DE TAXA", match.Groups["tipotaxa"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 2, "VENCIMENTO", match.Groups["vencto"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 2, "VALOR", match.Groups["valor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }
            }

            // The fines title is always added, even when the fee table was absent.
            retornoLista.Add(new Campo(++ordem, 3, null, "MULTAS", TipoCampoEnum.Grupo, false));

            var reMultas = Regex.Match(pagina, "<div>Multa</div>(?<tabela>.*?)</tbody></table></div>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // A fine row captures infraction date, penalty due date and bill due date. The auto
            // number is taken from the cell text after "nº AUTO: " up to the next space, so the
            // cell must contain a space after the number. After it come one skipped cell, agency,
            // place, status and amount, then two ignored cells.
            var matchesMultas = Regex.Matches(reMultas.Groups["tabela"].Value, "<tr><td>\\d+</td><td>(?<datainfracao>.*?)</td><td>(?<venctopenalidade>.*?)</td><td>(?<venctoboleto>.*?)</td><td>nº AUTO: (?<numauto>.*?) .*?</td><td>.*?</td><td>(?<orgao>.*?)</td><td>(?<local>.*?)</td><td>(?<status>.*?)</td><td>(?<valor>.*?)</td><td>.*?</td><td>.*?</td></tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (matchesMultas.Count > 0)
            {
                foreach (Match match in matchesMultas)
                {
                    // Each fine adds eight entries. As in the other sections, only the closing
                    // VALOR entry passes true as the last argument.
                    retornoLista.Add(new Campo(++ordem, 3, "DATA INFRAÇÃO", match.Groups["datainfracao"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 3, "Nº AUTO", match.Groups["numauto"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 3, "LOCAL", match.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retornoLista.Add(new Campo(++ordem, 3, "ÓRGÃO AUTUADOR", match.Groups["orgao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retornoLista.Add(new Campo(++ordem, 3, "STATUS", match.Groups["status"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 3, "VENCTO PENALIDADE", match.Groups["venctopenalidade"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 3, "VENCTO BOLETO", match.Groups["venctoboleto"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 3, "VALOR", match.Groups["valor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }
            }
            else
            {
                retornoLista.Add(new Campo(++ordem, 3, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }

            return retornoLista;
        }

        /// <summary>
        /// Sends only the j_idt43 action and the stored token, with no plate or RENAVAM. Which
        /// vehicle's IPVA comes back therefore depends on the view that _viewState identifies.
        /// There are no error-text checks, so an error page simply yields no rows.
        /// </summary>
        public static async Task<List<Campo>> ExecutaConsulta2Async()
        {
            var client = HttpClientHelper.HttpClient;

            // Re-renders the messages, labelConexao and groupIpva components, with both table
            // selections posted empty.
            FormUrlEncodedContent content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("javax.faces.partial.ajax", "true"),
                new KeyValuePair<string, string>("javax.faces.source", "j_idt43"),
                new KeyValuePair<string, string>("javax.faces.partial.execute", "j_idt43"),
                new KeyValuePair<string, string>("javax.faces.partial.render", "messages labelConexao groupIpva"),
                new KeyValuePair<string, string>("j_idt43", "j_idt43"),
                new KeyValuePair<string, string>("formLicenciamento", "formLicenciamento"),
                new KeyValuePair<string, string>("dtTaxas_selection", ""),
                new KeyValuePair<string, string>("dtIpva_selection", ""),
                new KeyValuePair<string, string>("javax.faces.ViewState", _viewState)});

            var retorno = await client.PostAsync("http://taxas.detran.pi.gov.br/licenciamento/index.jsf", content);
            retorno.EnsureSuccessStatusCode();

            string pagina = WebUtility.HtmlDecode(await retorno.Content.ReadAsStringAsync());
            // Uses the same cleanup and tag normalisation as ExecutaConsulta1Async, except that
            // "<a" tags are normalised here instead of "<p", "<i" and "<tfoot".
            pagina = Regex.Replace(pagina, "<input .*?>|<input .*?/>|<script.*?</script>|<img .*?>|<img .*?/>|<meta .*?>|<meta .*?/>|<link .*?>|<link .*?/>|<form .*?>|</form>|<!DOCTYPE.*?>|<script .*?</script>|<a .*?</a>|<\\?xml.*?\\?>|<style.*?</style>", "");
            pagina = Regex.Replace(pagina, "<body.*?>", "<body>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<td.*?>", "<td>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<tbody.*?>", "<tbody>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<span.*?>", "<span>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<label.*?>", "<label>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<table.*?>", "<table>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<tr.*?>", "<tr>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<th.*?>", "<th>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<div.*?>", "<div>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<h2.*?>", "<h2>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<strong.*?>", "<strong>", RegexOptions.IgnoreCase);
            pagina = Regex.Replace(pagina, "<a.*?>", "<a>", RegexOptions.IgnoreCase);

            var retornoLista = new List<Campo>();

            var reIpva = Regex.Match(pagina, "<div>IPVA</div>(?<tabela>.*?)</tbody></table></div>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Starting at 1000 keeps the IPVA numbers above those of the first query, as long as
            // that query produced fewer than 1000 entries. Trace: the title is 1001 and the first
            // row takes 1002 to 1006.
            int ordem = 1000;
            retornoLista.Add(new Campo(++ordem, 4, null, "IPVA", TipoCampoEnum.Grupo, false));

            // Each row holds an index cell, due date, description, instalment, year and amount,
            // followed by three ignored cells.
            var matches = Regex.Matches(reIpva.Groups["tabela"].Value, "<tr><td>\\d+</td><td>(?<vencto>.*?)</td><td>(?<descricao>.*?)</td><td>(?<parcela>.*?)</td><td>(?<exercicio>.*?)</td><td>(?<valor>.*?)</td><td>.*?</td><td>.*?</td><td>.*?</td></tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (matches.Count > 0)
            {
                foreach (Match match in matches)
                {
                    retornoLista.Add(new Campo(++ordem, 4, "EXERCÍCIO", match.Groups["exercicio"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 4, null, match.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retornoLista.Add(new Campo(++ordem, 4, "PARCELA", match.Groups["parcela"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retornoLista.Add(new Campo(++ordem, 4, "VENCIMENTO", match.Groups["vencto"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retornoLista.Add(new Campo(++ordem, 4, "VALOR", match.Groups["valor"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, true));
                }
            }
            else
            {
                // When no IPVA row matched, the IPVA section holds only this entry after its
                // title.
                retornoLista.Add(new Campo(++ordem, 4, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }

            return retornoLista;
        }

    }
}
