/*
 * Extracts a vehicle report from one HTML page held in a string and reshapes it into display
 * fields. MontaResultado runs case-insensitive, single-line regular expressions over the raw
 * markup. It builds Campo entries in six numbered groups: vehicle data, debt totals, debt list,
 * autuações, multas and recursos. Along the way it fills four Veiculo properties. One counter
 * numbers each Campo in the order it is added, so list order and indexes agree, and cells the
 * patterns do not find come out as empty strings rather than errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    /// <summary>
    /// Holds no state; each call to MontaResultado works only on its argument and on objects it
    /// creates, so calls are independent of one another.
    /// </summary>
    public static class SC
    {
        /// <summary>
        /// Returns the field list together with a Veiculo whose MarcaModelo, AnoFabricacaoModelo,
        /// Cor and Municipio are set here; its other members keep whatever the constructor gave
        /// them. A null input makes the first Regex.Match throw ArgumentNullException. An empty or
        /// unrelated page yields group headers, empty values and the "nothing found" entries of the
        /// debt, autuação and multa groups.
        /// </summary>
        public static (List<Campo> Campos, Veiculo Veiculo) MontaResultado(string input)
        {
            // Filled alongside the field list; only four of the values parsed below are also
            // copied into it.
            var veiculo = new Veiculo();
            var campos = new List<Campo>();

            //Monta os indices
            int i = 0;
            // Arguments passed to Campo throughout are the running index, the group number (1 to 6
            // here), a label or null, the text, a TipoCampoEnum kind and a flag; group headers use
            // a null label and false. Since i starts at 0 and is pre-incremented, this header gets
            // index 1 and each later Campo gets the next integer.
            campos.Add(new Campo(++i, 1, null, "SOBRE O VEÍCULO", TipoCampoEnum.Grupo, false));
            // Each single-cell pattern anchors on the full opening TD tag with its exact class
            // list and caption, then lazily captures up to the first closing SPAN; Singleline lets
            // the capture cross line breaks. If the cell is absent, the failed Match still exposes
            // the named group with an empty Value, so the field is stored as an empty string
            // instead of throwing.
            campos.Add(new Campo(++i, 1, "PLACA", Regex.Match(input, @"<TD class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel"">Placa<BR><SPAN CLASS=""celnlef"" >(?<placa>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["placa"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // The Renavam value is trimmed but, unlike its neighbours, not upper-cased.
            campos.Add(new Campo(++i, 1, "RENAVAM", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaFina titcel"">Renavam<BR><SPAN CLASS=""celnlef"" >(?<renavam>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["renavam"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "PLACA ANTERIOR", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaFina titcel"">Placa Anterior<BR><SPAN CLASS=""celnlef"" >(?<placaanterior>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["placaanterior"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // The two spaces after TD are matched literally, as in the Espécie, Carroceria and
            // Marca/Modelo patterns; writing one space there would stop these cells from matching.
            campos.Add(new Campo(++i, 1, "TIPO", Regex.Match(input, @"<TD  class=""bordaAbaixoFina bordaDireitaFina titcel"">Tipo<BR><SPAN CLASS=""celnlef"" >(?<tipo>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["tipo"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "CATEGORIA", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaFina titcel"">Categoria<BR><SPAN CLASS=""celnlef"" >(?<categoria>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["categoria"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "ESPÉCIE", Regex.Match(input, @"<TD  class=""bordaAbaixoFina bordaDireitaFina titcel"">Espécie<BR><SPAN CLASS=""celnlef"" >(?<especie>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["especie"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "LUGARES", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaGrossa titcel"">Lugares<BR><SPAN CLASS=""celnlef"" >(?<lugares>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["lugares"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // The pattern demands a leading number and " - " before the captured text, so only the
            // part after the code is kept: "10 - Abc/Xyz 1.0" gives "ABC/XYZ 1.0". A value without
            // that numeric prefix does not match and yields an empty string.
            veiculo.MarcaModelo = Regex.Match(input, @"<TD  COLSPAN=""2"" class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel"">Marca/Modelo<BR><SPAN CLASS=""celnlef"" >\d+\s-\s(?<marcamodelo>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["marcamodelo"].Value.ToUpper().Trim();
            // Collapses any run of whitespace, including line breaks inside the cell, into one
            // space, so "ABC/XYZ" followed by a line break and three spaces and then "1.0" becomes
            // "ABC/XYZ 1.0".
            veiculo.MarcaModelo = Regex.Replace(veiculo.MarcaModelo, @"\s+", " ");
            campos.Add(new Campo(++i, 1, "MARCA/MODELO", veiculo.MarcaModelo, TipoCampoEnum.CampoLinhaDupla, true));
            // Stored on Veiculo first and then reused for the field, so both carry the same
            // trimmed, upper-cased text.
            veiculo.AnoFabricacaoModelo = Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaFina titcel"">Fabricação/Modelo<BR><SPAN CLASS=""celnlef"" >(?<anofabricacaomodelo>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["anofabricacaomodelo"].Value.ToUpper().Trim();
            campos.Add(new Campo(++i, 1, "ANO FABRICAÇÃO/MODELO", veiculo.AnoFabricacaoModelo, TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "COMBUSTÍVEL", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaFina titcel"">Combustível<BR><SPAN CLASS=""celnlef"" >(?<combustivel>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["combustivel"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // As with Marca/Modelo, the colour text must follow a number and a hyphen with no
            // spaces between them; "5-Azul" is stored as "AZUL", and a value without the prefix
            // yields an empty string.
            veiculo.Cor = Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaFina titcel"">Cor<BR><SPAN CLASS=""celnlef"" >\d+-(?<cor>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["cor"].Value.ToUpper().Trim();
            campos.Add(new Campo(++i, 1, "COR", veiculo.Cor, TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "CARROCERIA", Regex.Match(input, @"<TD  class=""bordaAbaixoFina bordaDireitaFina titcel"">Carroceria<BR><SPAN CLASS=""celnlef"" >(?<carroceria>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["carroceria"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "CATEGORIA DPVAT", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaGrossa titcel"">Categoria DPVAT<BR><SPAN CLASS=""celnlef"" >(?<categoriadpvat>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["categoriadpvat"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // Here \s+ requires at least one whitespace character right after the SPAN opening
            // tag, or the whole cell fails to match; any further surrounding whitespace is removed
            // by Trim.
            campos.Add(new Campo(++i, 1, "PROPRIETÁRIO", Regex.Match(input, @"<TD COLSPAN=""3"" class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel"">Nome do Proprietário Atual<BR><SPAN CLASS=""celnlef"" >\s+(?<proprietario>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["proprietario"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++i, 1, "PRINCIPAL CONDUTOR", Regex.Match(input, @"<TD COLSPAN=""2"" class=""bordaAbaixoFina bordaDireitaFina titcel"">Nome do Principal Condutor<BR><SPAN CLASS=""celnlef"" >(?<principalcondutor>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["principalcondutor"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++i, 1, "RECADASTRADO DETRAN", Regex.Match(input, @"<TD COLSPAN=""2"" class=""bordaAbaixoFina bordaDireitaGrossa titcel"">Recadastrado DETRAN<BR><SPAN CLASS=""celnlef"" >(?<recadastradodetran>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["recadastradodetran"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "PROPRIETÁRIO ANTERIOR", Regex.Match(input, @"<TD COLSPAN=""5"" class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel"">Nome do Proprietário Anterior<BR><SPAN CLASS=""celnlef"" >(?<proprietarioanterior>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["proprietarioanterior"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            // Only text wrapped in the red font and bold tags is captured, so those tags never
            // reach the stored value; a cell without that wrapping yields an empty string.
            // Situação below follows the same rule.
            campos.Add(new Campo(++i, 1, "ORIGEM DOS DADOS", Regex.Match(input, @"<TD COLSPAN=""2"" class=""bordaAbaixoFina bordaDireitaGrossa titcel"">Origem dos Dados do Veículo<BR><SPAN CLASS=""celnlef"" ><font color=""red""><B>(?<origemdados>.*?)</B></font></SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["origemdados"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            veiculo.Municipio = Regex.Match(input, @"<TD COLSPAN=""3"" class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel"">Município de Emplacamento<BR><SPAN CLASS=""celnlef"" >(?<municipio>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["municipio"].Value.ToUpper().Trim();
            campos.Add(new Campo(++i, 1, "MUNICÍPIO", veiculo.Municipio, TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++i, 1, "LICENCIADO", Regex.Match(input, @"<TD COLSPAN=""2"" class=""bordaAbaixoFina bordaDireitaFina titcel"">Licenciado<BR><SPAN CLASS=""celnlef"" >(?<licenciado>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["licenciado"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++i, 1, "DATA DE AQUISIÇÃO", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaFina titcel"">Data de Aquisição<BR><SPAN CLASS=""celnlef"" >(?<adquiridoem>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["adquiridoem"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "SITUAÇÃO", Regex.Match(input, @"<TD class=""bordaAbaixoFina bordaDireitaGrossa titcel"">Situação<BR><SPAN CLASS=""celnlef"" ><font color=""red""><B>(?<situacao>.*?)</B></font></SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["situacao"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // This cell's SPAN tag has no space before its closing angle bracket, unlike the cells
            // above, and the pattern follows that exactly; the next two patterns do the same.
            campos.Add(new Campo(++i, 1, "RESTRIÇÃO À VENDA", Regex.Match(input, @"<TD COLSPAN=""7"" class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaGrossa titcel"">Restrição à Venda<BR><SPAN CLASS=""celnlef"">(?<restricaoavenda>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["restricaoavenda"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            var informacoespendentes = Regex.Match(input, @"<TD COLSPAN=""7"" class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaGrossa titcel"">Informações PENDENTES originadas das financeiras via SNG - Sistema Nacional de Gravame<BR><SPAN CLASS=""celnlef"">(?<informacoespendentes>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["informacoespendentes"].Value.ToUpper().Trim();
            // Whitespace is collapsed because this free-text cell can span several lines; the
            // result is one line of words separated by single spaces.
            informacoespendentes = Regex.Replace(informacoespendentes, @"\s+", " ");
            campos.Add(new Campo(++i, 1, "INFORMAÇÕES PENDENTES DAS FINANCEIRAS VIA SNG", informacoespendentes, TipoCampoEnum.CampoLinhaDupla, true));
            // Last field of group 1; its TD class list has no bordaAbaixoFina, unlike the two rows
            // above it.
            campos.Add(new Campo(++i, 1, "RESTRIÇÕES", Regex.Match(input, @"<TD COLSPAN=""7"" class=""bordaEsquerdaGrossa bordaDireitaGrossa titcel"">Restrições<BR><SPAN CLASS=""celnlef"">(?<restricoes>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["restricoes"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));

            // Group 2 holds the debt totals; amounts stay as the page's text with comma decimals
            // and are never parsed into numbers.
            campos.Add(new Campo(++i, 2, null, "DÉBITOS", TipoCampoEnum.Grupo, false));
            // Cuts out the debt section: from the div with id exibir_servicos_03 up to the first
            // closing div that is followed, after optional whitespace, by another closing div. The
            // lazy match stops at the nearest such pair, and a missing section gives an empty
            // string. This substring is reused by the group 3 listing.
            var debitos = Regex.Match(input, @"<div id=""exibir_servicos_03"">(?<listagemdebitos>.*?)</div>\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["listagemdebitos"].Value;
            // Starts as null and is reassigned by each listing section below; each section reads
            // only the collection it has just assigned.
            var mc = default(MatchCollection);
            // string.Contains is an ordinal, case-sensitive check, so the sentence must appear
            // with exactly this spelling and accents. When it does, the four categories and the
            // total get the fixed text "0,00" instead of values read from the page.
            if (debitos.Contains("Nenhum débito em aberto cadastrado para este veículo."))
            {
                campos.Add(new Campo(++i, 2, "TAXAS DETRAN", "0,00", TipoCampoEnum.CampoLinhaUnica, true));
                campos.Add(new Campo(++i, 2, "SEGURO DPVAT", "0,00", TipoCampoEnum.CampoLinhaUnica, true));
                campos.Add(new Campo(++i, 2, "IPVA", "0,00", TipoCampoEnum.CampoLinhaUnica, true));
                campos.Add(new Campo(++i, 2, "MULTAS", "0,00", TipoCampoEnum.CampoLinhaUnica, true));
                campos.Add(new Campo(++i, 2, "TOTAL DOS DÉBITOS", "0,00", TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
            }
            else
            {
                // Reads the four totals from one table row, searched in the whole input rather
                // than the cut-out section; the cells must appear in the order Taxas Detran,
                // Seguro DPVAT, IPVA, Multas. If the row is laid out differently, all four fields
                // become empty strings together.
                var grupoTaxas = Regex.Match(input, @"<TR>\s*<TD WIDTH=""25%"" CLASS=""bordaEsquerdaGrossa bordaDireitaFina titcel"">Taxas Detran<BR><SPAN CLASS=""celrig"">(?<taxasdetran>.*?)</SPAN></TD>\s*<TD WIDTH=""25%"" CLASS=""bordaDireitaFina titcel"">Seguro DPVAT<BR><SPAN CLASS=""celrig"">(?<dpvat>.*?)</SPAN></TD>\s*<TD WIDTH=""25%"" CLASS=""bordaDireitaFina titcel"">IPVA<BR><SPAN CLASS=""celrig"">(?<ipva>.*?)</SPAN></TD>\s*<TD WIDTH=""25%"" CLASS=""bordaDireitaGrossa titcel"">Multas<BR><SPAN CLASS=""celrig"">(?<multas>.*?)</SPAN></TD>\s*</TR>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                campos.Add(new Campo(++i, 2, "TAXAS DETRAN", grupoTaxas.Groups["taxasdetran"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                campos.Add(new Campo(++i, 2, "SEGURO DPVAT", grupoTaxas.Groups["dpvat"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                campos.Add(new Campo(++i, 2, "IPVA", grupoTaxas.Groups["ipva"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                campos.Add(new Campo(++i, 2, "MULTAS", grupoTaxas.Groups["multas"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                // The total comes from its own row; the lowercase tags still match thanks to
                // IgnoreCase, and the "R$ " prefix is consumed by the pattern so only the amount
                // after it is stored. Its kind differs from the four fields above.
                campos.Add(new Campo(++i, 2, "TOTAL DOS DÉBITOS", Regex.Match(input, @"<tr>\s*<td colspan=""7"" class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celrig""><b>Total dos Débitos</b></td>\s*<td class=""bordaAbaixoFina bordaDireitaGrossa celrig""><b>R\$ (?<total>.*?)</b></td>\s*</tr>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["total"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
            }

            // Group 3 runs whether or not the "no debts" sentence was found, because it looks only
            // at rows inside the cut-out debt section.
            campos.Add(new Campo(++i, 3, null, "LISTAGEM DOS DÉBITOS", TipoCampoEnum.Grupo, false));
            // Each match is one seven-cell debt row. The first cell's text may be wrapped in an
            // optional anchor tag, which is kept out of the classe capture.
            mc = Regex.Matches(debitos, @"<TR>\s*<TD COLSPAN=""2"" CLASS=""bordaEsquerdaGrossa bordaAbaixoFina celnlef"">(?:<A .*?>)?(?<classe>.*?)(?:</A>)?</TD>\s*<TD CLASS=""bordaEsquerdaFina bordaAbaixoFina celnrig"">(?<numguia>.*?)</TD>\s*<TD CLASS=""bordaEsquerdaFina bordaAbaixoFina celncen"">(?<vencto>.*?)</TD>\s*<TD CLASS=""bordaEsquerdaFina bordaAbaixoFina celnrig"">(?<valornominal>.*?)</TD>\s*<TD CLASS=""bordaEsquerdaFina bordaAbaixoFina celnrig"">(?<valormulta>.*?)</TD>\s*<TD CLASS=""bordaEsquerdaFina bordaAbaixoFina celnrig"">(?<valorjuros>.*?)</TD>\s*<TD CLASS=""bordaEsquerdaFina bordaAbaixoFina bordaDireitaGrossa celnrig"">(?<valoratual>.*?)</TD>\s*</TR>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // With no row matched, one entry with a null label stands in for the whole listing.
            if (mc.Count == 0)
            {
                campos.Add(new Campo(++i, 3, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (Match grupoDebito in mc)
                {
                    // Each debt adds six Campos in a fixed order: the class as an unlabelled
                    // heading, then due date, nominal value, multa, juros and current value.
                    campos.Add(new Campo(++i, 3, null, grupoDebito.Groups["classe"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 3, "VENCIMENTO", grupoDebito.Groups["vencto"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++i, 3, "VALOR NOMINAL", grupoDebito.Groups["valornominal"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    // A blank multa cell is shown as "0,00"; the trimmed text is computed once for
                    // the test and again for the result. Juros below is handled the same way.
                    campos.Add(new Campo(++i, 3, "MULTA", grupoDebito.Groups["valormulta"].Value.Trim() == "" ? "0,00" : grupoDebito.Groups["valormulta"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++i, 3, "JUROS", grupoDebito.Groups["valorjuros"].Value.Trim() == "" ? "0,00" : grupoDebito.Groups["valorjuros"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    // Only this last field of each debt passes true for the flag; later groups
                    // repeat this, with true on each entry's closing field and on the "nothing
                    // found" entries.
                    campos.Add(new Campo(++i, 3, "VALOR ATUAL", grupoDebito.Groups["valoratual"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }
            }

            // Group 4 reads the autuações section from the div with id exibir_servicos_10, cut out
            // by the same lazy two-closing-div rule as the debt section.
            campos.Add(new Campo(++i, 4, null, "AUTUAÇÕES", TipoCampoEnum.Grupo, false));
            var autuacoes = Regex.Match(input, @"<div id=""exibir_servicos_10"">(?<autuacoes>.*?)</div>\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["autuacoes"].Value;
            // Each match is one outer row nesting three inner tables. The first gives the auto
            // number (optionally inside an anchor), the amount after "R$ " and the situation. The
            // second gives description and municipality, and the third gives the place and an
            // observation. Tags and attributes must appear as written, except for letter case and
            // the whitespace that \s* allows.
            mc = Regex.Matches(autuacoes, @"<TR>\s*<TD NOWRAP CLASS=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celnlef8"">\s*<TABLE BORDER=""0"" CELLPADDING=""0"" CELLSPACING=""0"" WIDTH=""100%"">\s*<TR>\s*<TD>\s*<TABLE BORDER=""0"" CELLPADDING=""0"" CELLSPACING=""0"" WIDTH=""100%"">\s*<TR>\s*<TD NOWRAP"" CLASS=""celnlef8"">\s*(?:<a .*?>)?(?<numauto>.*?)(?:</a>)?\s*</TD>\s*<TD NOWRAP"" CLASS=""celnrig8"">R\$ (?<valor>.*?)</TD>\s*</TR>\s*</TABLE>\s*</TD>\s*</TR>\s*<TR>\s*<TD CLASS=""celnrig8"">(?<situacao>.*?)</TD>\s*</TR>\s*</TABLE>\s*</TD>\s*<TD COLSPAN=""3"" CLASS=""bordaAbaixoFina bordaDireitaFina celnlef8"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD CLASS=""celnlef8"">(?<descricao>.*?)</TD></TR>\s*<TR><TD CLASS=""celnlef8"">(?<municipio>.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*<TD COLSPAN=""3"" CLASS=""bordaAbaixoFina bordaDireitaGrossa celnlef8"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD CLASS=""celnlef8"">(?<local>.*?)</TD></TR>\s*<TR><TD CLASS=""celnlef8"">(?<observacao>.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*</TR>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (mc.Count == 0)
            {
                campos.Add(new Campo(++i, 4, null, "NENHUMA AUTUAÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (Match grupoAutuacao in mc)
                {
                    // Six Campos per autuação: the description opens the entry with a null label,
                    // and only the closing amount uses the single-line kind.
                    campos.Add(new Campo(++i, 4, null, grupoAutuacao.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 4, "LOCAL", grupoAutuacao.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 4, "MUNICÍPIO", grupoAutuacao.Groups["municipio"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 4, "NÚMERO AUTO", grupoAutuacao.Groups["numauto"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 4, "SITUAÇÃO", grupoAutuacao.Groups["situacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 4, "VALOR", grupoAutuacao.Groups["valor"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, true));
                }
            }

            // Group 5 reads the multas section from the div with id exibir_servicos_04, cut out
            // the same way.
            campos.Add(new Campo(++i, 5, null, "MULTAS", TipoCampoEnum.Grupo, false));
            var multas = Regex.Match(input, @"<div id=""exibir_servicos_04"">(?<multas>.*?)</div>\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["multas"].Value;
            // The description table's second line must read "Em <city> no dia <date>", split into
            // the cidade and datainfracao groups; a row phrased otherwise is not matched at all.
            // The last cell's second line is matched but not captured.
            mc = Regex.Matches(multas, @"<TR>\s*<TD NOWRAP class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina"">\s*<TABLE BORDER=""0"" CELLPADDING=""0"" CELLSPACING=""0"" WIDTH=""100%"">\s*<TR><TD CLASS=""celnlef8"">(?<numauto>.*?)</TD></TR>\s*<TR><TD CLASS=""celnrig8"">(?<situacao>.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*<TD COLSPAN=""3"" class=""bordaAbaixoFina bordaDireitaFina"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD CLASS=""celnlef8"">(?<descricao>.*?)</TD></TR>\s*<TR><TD CLASS=""celnlef8"">Em (?<cidade>.*?) no dia (?<datainfracao>.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*<TD COLSPAN=""3"" class=""bordaAbaixoFina bordaDireitaGrossa"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD CLASS=""celnlef8"">(?<local>.*?)</TD></TR>\s*<TR><TD CLASS=""celnlef8"">.*?</TD></TR>\s*</TABLE>\s*</TD>\s*</TR>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (mc.Count == 0)
            {
                campos.Add(new Campo(++i, 5, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (Match grupoMulta in mc)
                {
                    campos.Add(new Campo(++i, 5, null, grupoMulta.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 5, "LOCAL", grupoMulta.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    // The municipality is the city part of that line: "Em Cidade X no dia D" gives
                    // "CIDADE X" here and "D" as the infraction date below.
                    campos.Add(new Campo(++i, 5, "MUNICÍPIO", grupoMulta.Groups["cidade"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 5, "NÚMERO AUTO", grupoMulta.Groups["numauto"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 5, "SITUAÇÃO", grupoMulta.Groups["situacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++i, 5, "DATA DA INFRAÇÃO", grupoMulta.Groups["datainfracao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
                }
            }

            // Group 6 decides from the whole page, not from a cut-out section, whether any
            // recursos exist.
            campos.Add(new Campo(++i, 6, null, "RECURSOS", TipoCampoEnum.Grupo, false));
            // When this exact sentence appears anywhere in the input, one "nothing found" entry is
            // added and the recursos section is not parsed.
            if (input.Contains("Nenhum Processo de Recurso de Infração cadastrado para este veículo até o momento."))
            {
                campos.Add(new Campo(++i, 6, null, "NENHUM RECURSO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                // Reached only when the sentence is absent; if the section then has no matching
                // row, group 6 holds just its header.
                var recursos = Regex.Match(input, @"<div id=""exibir_servicos_09"">(?<recursos>.*?)</div>\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["recursos"].Value;
                mc = Regex.Matches(recursos, @"<TR>\s*<TD class=""bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD NOWRAP CLASS=""celnlef8""><B>(?<processo>.*?)</B></TD></TR>\s*<TR><TD NOWRAP CLASS=""celnlef8"">(?<numeroprocesso>.*?)</TD></TR>\s*<TR><TD NOWRAP CLASS=""celnlef8"">(?<observacao>.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*<TD class=""bordaAbaixoFina bordaDireitaFina"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD NOWRAP CLASS=""celnlef8"">(?<numauto>.*?)</TD></TR>\s*<TR><TD NOWRAP CLASS=""celnlef8"">(?:.*?)\u00A0</TD></TR>\s*<TR><TD NOWRAP CLASS=""celnlef8"">(?:.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*<TD class=""bordaAbaixoFina bordaDireitaFina"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD NOWRAP CLASS=""celnlef8"">(?<descricao>.*?)</TD></TR>\s*<TR><TD CLASS=""celnlef8"">(?<municipio>.*?)</TD></TR>\s*<TR><TD CLASS=""celnlef8"">(?<local>.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*<TD class=""bordaAbaixoFina bordaDireitaGrossa"">\s*<TABLE BORDER=""0"" CELLSPACING=""0"" CELLPADDING=""0"">\s*<TR><TD CLASS=""celnlef8""></TD></TR>\s*<TR><TD CLASS=""celnlef8"">(?<resultado>.*?)</TD></TR>\s*<TR><TD CLASS=""celnlef8"">(?:.*?)</TD></TR>\s*</TABLE>\s*</TD>\s*</TR>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                foreach (Match grupoRecurso in mc)
                {
                    // Joins three captures into one value: process number, " - ", process name,
                    // Environment.NewLine, then the observation. Number "N1", process "Recurso"
                    // and observation "Obs" give "N1 - RECURSO" with "OBS" on the next line.
                    campos.Add(new Campo(++i, 6, "PROCESSO", grupoRecurso.Groups["numeroprocesso"].Value.Trim().ToUpper() + " - " + grupoRecurso.Groups["processo"].Value.Trim().ToUpper() + Environment.NewLine + grupoRecurso.Groups["observacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 6, "NÚMERO AUTO", grupoRecurso.Groups["numauto"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 6, null, grupoRecurso.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 6, "LOCAL", grupoRecurso.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 6, "MUNICÍPIO", grupoRecurso.Groups["municipio"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++i, 6, "RESULTADO", grupoRecurso.Groups["resultado"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
                }
            }

            // The list is in insertion order, which matches the index order given by i.
            return (campos, veiculo);

        }
    }
}
