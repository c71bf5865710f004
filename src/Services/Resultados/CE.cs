/*
 * Turns the raw bytes of a vehicle lookup HTML page into an ordered list of Campo entries plus a
 * Veiculo summary. MontaResultado first decodes the page and strips attributes from opening tags,
 * then throws if an error block is present. Fixed label pairs are then read with one regex each,
 * followed by the observation, restriction and fine tables, each under its own group header. One
 * counter numbers every Campo in the order it is added, and the second Campo argument puts each
 * entry in section 1 to 4.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class CE
    {

        /// <summary>
        /// Returns the display fields and the vehicle summary, or throws CheckPlacaException when
        /// the page carries an error message. A label pair that is not found produces empty strings
        /// instead of an exception.
        /// </summary>
        public static (List<Campo> Campos, Veiculo Veiculo) MontaResultado(byte[] conteudo)
        {
            // Pre-incremented on every Add, so the first Campo gets 1 and the numbers follow
            // insertion order with no gaps.
            int ord = 0;
            List<Campo> campos = new List<Campo>();
            Veiculo veiculo = new Veiculo();

            // Bytes are read as ISO-8859-1 and then entity-decoded, so text like
            // "Fabrica&ccedil;&atilde;o" becomes the literal "Fabricação" that the label patterns
            // below compare against.
            var _conteudo = WebUtility.HtmlDecode(System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(conteudo, 0, conteudo.Length));
            // Head and script blocks are dropped so their text cannot match later patterns;
            // Singleline lets the lazy match run across line breaks.
            _conteudo = Regex.Replace(_conteudo, "<head>.*?</head>|<script.*?</script>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Each rewrite reduces an opening tag to its bare form, e.g. <td class="x" width="10">
            // becomes <td>. This lets every later pattern use literal tags without caring about
            // attributes.
            _conteudo = Regex.Replace(_conteudo, "<td.*?>", "<td>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<span.*?>", "<span>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<table.*?>", "<table>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<tr.*?>", "<tr>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo,@"<TR\s+.+?>", "<tr>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<th.*?>", "<th>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<div.*?>", "<div>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<ul.*?>", "<ul>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<h2.*?>", "<h2>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<p.*?>", "<p>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<label.*?>", "<label>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<font.*?>", "<font>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<h3.*?>", "<h3>", RegexOptions.IgnoreCase);

            // The error block is checked before any field is built, so a failed lookup yields only
            // the trimmed message inside the exception.
            Match erro = Regex.Match(_conteudo, @"<div>\s*<ul>\s*<li>\s*<font>\s*<strong>(?<mensagem>.*?)</strong>\s*</font>\s*</li>\s*</ul>\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (erro.Success)
                throw new CheckPlacaException(erro.Groups["mensagem"].Value.Trim());


            // Section 1 header; each section starts with a Grupo entry whose label is null and
            // whose value is the heading text.
            campos.Add(new Campo(++ord, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Grupo, false));

            // No Singleline here, so a value must sit on one line. A failed match still returns a
            // Groups collection whose named groups have an empty Value, which is why these lookups
            // never throw.
            GroupCollection grupos = Regex.Match(_conteudo, @"<div>\s*<label>Placa</label>\s*<div>\s*<p>(?<placa>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "PLACA", grupos["placa"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            // Two labels share one outer div, so the pattern only matches when they appear in this
            // order inside the same block.
            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Renavam</label>\s*<div>\s*<p>(?<renavam>.*?)</p>\s*</div>\s*?<label>Chassi</label>\s*<div>\s*<p>(?<chassi>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "RENAVAM", grupos["renavam"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "CHASSI", grupos["chassi"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Munic\. Emplac\.</label>\s*<div>\s*<p>(?<municipio>.*?)</p>\s*</div>\s*<label>Ano Fabricação</label>\s*<div>\s*<p>(?<anofabricacao>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "MUNICÍPIO", grupos["municipio"].Value.Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            // Veiculo receives only four values in this method: Municipio, AnoFabricacaoModelo,
            // MarcaModelo and Cor.
            veiculo.Municipio = grupos["municipio"].Value.Trim();
            // Kept in a local because it is combined with the model year from the next match.
            string anoFabricacao = grupos["anofabricacao"].Value.Trim();
            campos.Add(new Campo(++ord, 1, "ANO FABRICAÇÃO", anoFabricacao, TipoCampoEnum.CampoLinhaUnica, true));


            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Ano Modelo</label>\s*<div>\s*<p>(?<anomodelo>.*?)</p>\s*</div>\s*<label>Número Motor</label>\s*<div>\s*<p>(?<numeromotor>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "ANO MODELO", grupos["anomodelo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // For example, "2015" and "2016" give "2015/2016"; if both matches fail the result is
            // "/".
            veiculo.AnoFabricacaoModelo = String.Concat(anoFabricacao, "/" ,grupos["anomodelo"].Value.Trim());
            campos.Add(new Campo(++ord, 1, "NÚMERO MOTOR", grupos["numeromotor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

            // The value under the Marca label is captured as modelo and shown as MARCA/MODELO.
            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Marca</label>\s*<div>\s*<p>(?<modelo>.*?)</p>\s*</div>\s*<label>Cor</label>\s*<div>\s*<p>(?<cor>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "MARCA/MODELO", grupos["modelo"].Value.Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            veiculo.MarcaModelo = grupos["modelo"].Value.Trim();
            campos.Add(new Campo(++ord, 1, "COR", grupos["cor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            veiculo.Cor = grupos["cor"].Value.Trim();


            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Tipo</label>\s*<div>\s*<p>(?<tipo>.*?)</p>\s*</div>\s*<label>Espécie</label>\s*<div>\s*<p>(?<especie>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "TIPO", grupos["tipo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "ESPÉCIE", grupos["especie"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Combustível</label>\s*<div>\s*<p>(?<combustivel>.*?)</p>\s*</div>\s*<label>Nacionalidade</label>\s*<div>\s*<p>(?<nacionalidade>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "COMBUSTÍVEL", grupos["combustivel"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "NACIONALIDADE", grupos["nacionalidade"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Categoria</label>\s*<div>\s*<p>(?<categoria>.*?)</p>\s*</div>\s*<label>Ano Exercício</label>\s*<div>\s*<p>(?<anoexercicio>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "CATEGORIA", grupos["categoria"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "ANO EXERCÍCIO", grupos["anoexercicio"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Isento IPVA</label>\s*<div>\s*<p>(?<isentoipva>.*?)</p>\s*</div>\s*<label>Débito IPVA</label>\s*<div>\s*<p>(?<debitoipva>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "ISENTO IPVA", grupos["isentoipva"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // The debt value uses the SimVermelho type, while the exemption flag uses the plain
            // single line type.
            campos.Add(new Campo(++ord, 1, "DÉBITO IPVA", grupos["debitoipva"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));


            // The theft value must be wrapped in a bare <font> tag (normalized earlier). Without
            // it the whole match fails, and both QUEIXA DE ROUBO and SNG become empty.
            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Queixa Roubo</label>\s*<div>\s*<p><font>(?<queixaroubo>.*?)</font></p>\s*</div>\s*<label>SNG</label>\s*<div>\s*<p>(?<sng>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "QUEIXA DE ROUBO", grupos["queixaroubo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));

            campos.Add(new Campo(++ord, 1, "SNG", grupos["sng"].Value.Trim(), TipoCampoEnum.CampoLinhaDupla, true));


            // Ano Seguro also expects a <font> wrapper, so the same failure empties the licensing
            // debt too.
            grupos = Regex.Match(_conteudo, @"<div>\s*<label>Ano Seguro</label>\s*<div>\s*<p><font>(?<anoseguro>.*?)</font></p>\s*</div>\s*<label>Débito Licenciamento</label>\s*<div>\s*<p>(?<debitolicenciamento>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "ANO SEGURO", grupos["anoseguro"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "DÉBITO LICENCIAMENTO", grupos["debitolicenciamento"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));


            campos.Add(new Campo(++ord, 2, null, "OBSERVAÇÕES", TipoCampoEnum.Grupo, false));

            // Ordinal, case-sensitive search on the decoded text; when the phrase is present, a
            // single placeholder entry replaces the table.
            if (_conteudo.Contains("Nenhuma Observação Encontrada"))
                campos.Add(new Campo(++ord, 2, null, "NENHUMA OBSERVAÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            else
            {
                // Two stages: the outer match isolates the rows between the header row and
                // </TABLE>, and the inner Matches walks each <tr>. If the outer match fails its
                // group is empty, so no rows are added and the section holds only its header.
                MatchCollection observacoes = Regex.Matches(Regex.Match(_conteudo, @"<div>\s*<div>\s*<h3>\s*<b>OBSERVAÇÕES</b>\s*</h3>\s*</div>\s*<div>\s*<table>\s*<tr>\s*<th>\s*Código\s*</TH>\s*<th>\s*Descrição\s*</TH>\s*</TR>\s*(?<observacoes>.*?)</TABLE>\s*</div>\s*</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["observacoes"].Value, @"<tr>\s*<td>(?<codigo>.*?)</td>\s*<td>(?<descricao>.*?)</td>\s*",  RegexOptions.IgnoreCase | RegexOptions.Singleline);
                for (int i = 0; i < observacoes.Count; i++)
                {
                    // Each row adds two Campos, the code and then the upper-cased description.
                    campos.Add(new Campo(++ord, 2, "CÓDIGO", observacoes[i].Groups["codigo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 2, null, observacoes[i].Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
                }
            }


            campos.Add(new Campo(++ord, 3, null, "RESTRIÇÕES", TipoCampoEnum.Grupo, false));
            if (_conteudo.Contains("Nenhuma Restrição Encontrada"))
                campos.Add(new Campo(++ord, 3, null, "NENHUMA RESTRIÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            else
            {
                // Restriction cells wrap their text in <center>, which is not normalized, so the
                // row pattern names it literally.
                MatchCollection restricoes = Regex.Matches(Regex.Match(_conteudo, @"<div>\s*<div>\s*<h3>\s*<b>RESTRIÇÕES</b>\s*</h3>\s*</div>\s*<div>\s*<table>\s*<tr>\s*<th>\s*Código\s*</TH>\s*<th>\s*Descrição\s*</TH>\s*</TR>\s*(?<restricoes>.*?)</TABLE>\s*</div>\s*</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["restricoes"].Value, @"<tr>\s*<td>\s*<center>(?<codigo>.*?)</center>\s*</td>\s*<td>\s*<center>(?<descricao>.*?)</center>\s*</td>\s*", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                for (int i = 0; i < restricoes.Count; i++)
                {
                    campos.Add(new Campo(++ord, 3, "CÓDIGO", restricoes[i].Groups["codigo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 3, null, restricoes[i].Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
                }
            }


            // Section 4 follows the same pattern: a placeholder when no fines exist, otherwise one
            // block per fine.
            campos.Add(new Campo(++ord, 4, null, "MULTAS", TipoCampoEnum.Grupo, false));
            if (_conteudo.Contains("Nenhuma Multa Encontrada"))
                campos.Add(new Campo(++ord, 4, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            else
            {
                // Uses the whole match rather than the group. The lazy .*? ends at the first
                // </div> after the section's inner div, so the fine tables must come before any
                // nested closing div.
                string _divMultas = Regex.Match(_conteudo, @"<div>\s*<div>\s*<div>\s*<h3>\s*<b>MULTAS</b>\s*</h3>\s*</div>\s*<div>\s*(?<multas>.*?)</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Value;

                // Each fine is one table of four rows: a header row, its data row, a second header
                // row and its data row. Header text must match exactly, including the single
                // spaces around each <b> tag.
                MatchCollection multas = Regex.Matches(_divMultas, @"<table>\s*<tr>\s*<th> <b>Codigo Infração</b> </th>\s*<th> <b>Descrição Multa</b> </th>\s*<th> <b>Situação</b> </th>\s*<th> <b>Data Vencimento</b> </th>\s*</tr>\s*<tr>\s*<td>(?<codigo>.*?)</td>\s*<td>(?<descricao>.*?)</td>\s*<td>(?<situacao>.*?)</td>\s*<td>(?<vencimento>.*?)</td>\s*</tr>\s*<tr>\s*<th> <b>Orgão Autuador</b> </th>\s*<th> <b>AIT Infração</b> </th>\s*<th> <b>Data / Hora Infração</b> </th>\s*<th> <b>Local Infração</b> </th>\s*<th> <b>Valor Multa\(R\$\)</b> </th>\s*<th> <b>Valor a Pagar\(R\$\)</b> </th>\s*</tr>\s*<tr>\s*<td>(?<orgao>.*?)</td>\s*<td>(?<numeroait>.*?)</td>\s*<td>(?<datainfracao>.*?)</td>\s*<td>(?<local>.*?)</td>\s*<td>(?<valor>.*?)</td>\s*<td>(?<valorapagar>.*?)</td>\s*</tr>\s*</table>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                for (int i = 0; i < multas.Count; i++)
                {
                    // Seven Campos per fine, in display order: code, description, place, date, due
                    // date, status and value.
                    campos.Add(new Campo(++ord, 4, "CÓDIGO INFRAÇÃO", multas[i].Groups["codigo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 4, null, multas[i].Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++ord, 4, "LOCAL", multas[i].Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++ord, 4, "DATA INFRAÇÃO", multas[i].Groups["datainfracao"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 4, "VENCIMENTO", multas[i].Groups["vencimento"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 4, "SITUAÇÃO", multas[i].Groups["situacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    // The value is passed through as text after trimming; the
                    // ValorNegativoVermelho type carries how it is shown.
                    campos.Add(new Campo(++ord, 4, "VALOR", multas[i].Groups["valor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
                }
            }


            // The list keeps insertion order, which matches the ord numbers.
            return (campos, veiculo);
        }
    }
}
