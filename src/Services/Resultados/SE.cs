/*
 * Turns two HTML pages from a vehicle lookup into an ordered list of display fields plus a partly
 * filled vehicle record, using one regular expression per value. The method fills three groups in
 * a fixed order: vehicle data (1) and restrictions from the first page, debts (2) from the second
 * page, and fines (3) back from the first page. A single running counter numbers every field
 * across all groups, so the insertion order is the display order. A missing table or cell never
 * throws: an unmatched pattern yields an empty string, and most empty sections get an explicit
 * "nothing found" row instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    /// <summary>
    /// Stateless, so concurrent calls share nothing but the compiled-pattern cache that the static
    /// Regex methods keep.
    /// </summary>
    public static class SE
    {
        /// <summary>
        /// sobreVeiculo is the page with vehicle data, restrictions and the fines fieldset, and
        /// debitos is the debts table page. The returned Veiculo only gets Municipio, MarcaModelo,
        /// AnoFabricacaoModelo and Cor here. Every pattern uses Singleline with lazy .*? so a
        /// capture may span line breaks but stops at the first closing &lt;/td&gt;.
        /// </summary>
        public static (List<Campo> campos, Veiculo veiculo) MontaResultado(string sobreVeiculo, string debitos)
        {
            var veiculo = new Veiculo();
            var campos = new List<Campo>();

            // Pre-incremented before each add, so the first field gets 1 and numbering never
            // restarts between groups or loops.
            var ordem = 0;

            // Group header rows carry a null label and the group title as their value. They pass
            // false as the last argument, like the per-item description rows further down.
            campos.Add(new Campo(++ordem, 1, null, "SOBRE O VEÍCULO", TipoCampoEnum.Grupo, false));
            // When the label cell is absent, Match fails and Groups["placa"].Value is an empty
            // string, so the field is added blank instead of throwing. ToUpper uses the current
            // culture.
            campos.Add(new Campo(++ordem, 1, "PLACA", Regex.Match(sobreVeiculo, @"<td class=""titCampoForm"">Placa:</td>\s*<td>(?<placa>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["placa"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "RENAVAM", Regex.Match(sobreVeiculo, @"<td class=""titCampoForm"">Renavam:</td>\s*<td>(?<renavam>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["renavam"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // Owner cells use a different markup (tblTitulo with width and bgcolor) than plate and
            // Renavam, so each pattern copies the exact attribute text and spacing of its cell.
            // Any change in the page markup silently empties that field.
            campos.Add(new Campo(++ordem, 1, "PROPRIETÁRIO", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Proprietário</td>\s*<td align=""left"" bgcolor=""F2F2F2"">(?<proprietario>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["proprietario"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++ordem, 1, "PROPRIETÁRIO ANTERIOR", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Proprietário Anterior</td>\s*<td align=""left"" bgcolor=""F2F2F2"">(?<proprietarioanterior>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["proprietarioanterior"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++ordem, 1, "PLACA ANTERIOR", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Placa Anterior</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<placaanterior>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["placaanterior"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // Stored on veiculo first so the same trimmed upper-case text feeds both the returned
            // record and the field below.
            veiculo.Municipio = Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Município</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<municipio>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["municipio"].Value.ToUpper().Trim();
            campos.Add(new Campo(++ordem, 1, "MUNICÍPIO", veiculo.Municipio, TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++ordem, 1, "ESPÉCIE", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Espécie</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<especie>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["especie"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "TIPO", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo""width=""23%"" bgcolor=""CCCCCC"">Tipo</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<tipo>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["tipo"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "COMBUSTÍVEL", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo""width=""23%"" bgcolor=""CCCCCC"">Combustível</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<combustivel>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["combustivel"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "DATA AQUISIÇÃO", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Data Aquisição</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<dataaquisicao>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["dataaquisicao"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            veiculo.MarcaModelo = Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Marca/Modelo</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<marcamodelo>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["marcamodelo"].Value.ToUpper().Trim();
            campos.Add(new Campo(++ordem, 1, "MARCA/MODELO", veiculo.MarcaModelo, TipoCampoEnum.CampoLinhaDupla, true));
            // Joins two separate captures with a slash, e.g. "2015" and "2016" give "2015/2016".
            // If both cells are missing the result is just "/". The same two patterns are matched
            // again for the separate fields that follow.
            veiculo.AnoFabricacaoModelo = Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Ano de Fabricação</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<anofabricacao>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["anofabricacao"].Value.ToUpper().Trim() + "/" + Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Ano Modelo</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<anomodelo>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["anomodelo"].Value.ToUpper().Trim();
            campos.Add(new Campo(++ordem, 1, "ANO FABRICAÇÃO", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Ano de Fabricação</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<anofabricacao>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["anofabricacao"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "ANO MODELO", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Ano Modelo</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<anomodelo>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["anomodelo"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "CAPACIDADE", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Capacidade</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<capacidade>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["capacidade"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "POTÊNCIA", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Potência</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<potencia>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["potencia"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "CATEGORIA", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Categoria</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<categoria>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["categoria"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            veiculo.Cor = Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Cor Predominante</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<cor>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["cor"].Value.ToUpper().Trim();
            campos.Add(new Campo(++ordem, 1, "COR", veiculo.Cor, TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "NÚMERO DO LACRE", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Número do Lacre</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"">(?<numerolacre>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["numerolacre"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ordem, 1, "ÚLTIMO LICENCIAMENTO", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Exercício do último licenciamento pago</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"" colspan=""2"">(?<ultimolicenciamento>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["ultimolicenciamento"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // The cell text is upper-cased and then tested for "NAO", so "Nao consta" becomes
            // "NÃO". An empty capture or any text without those unaccented letters becomes "SIM",
            // which the SimVermelho field type is named to highlight.
            campos.Add(new Campo(++ordem, 1, "ROUBO/FURTO", Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Restrição de Roubo e Furto</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"" colspan=""2"">(?<roubofurto>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["roubofurto"].Value.ToUpper().Trim().Contains("NAO") ? "NÃO" : "SIM", TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));
            var observacoes = Regex.Match(sobreVeiculo, @"<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Observações</td>\s*<td class=""tblRegistro"" align=""left"" bgcolor=""F2F2F2"" colspan=""2"">(?<observacoes>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["observacoes"].Value.ToUpper().Trim();
            // Replaces an empty or missing observations cell so the field never shows blank.
            if (string.IsNullOrEmpty(observacoes)) observacoes = "NADA CONSTA";
            campos.Add(new Campo(++ordem, 1, "OBSERVAÇÕES", observacoes, TipoCampoEnum.CampoLinhaDupla, true));

            // Grabs the rows between the restrictions header row and the table end. The header's
            // third cell must hold a non-breaking space (U+00A0), which is why that character is
            // concatenated into the pattern.
            var restricoes = Regex.Match(sobreVeiculo, @"<tr>\s*<td class=""tblTitulo"" width=""23%"" bgcolor=""CCCCCC"">Restrições</td>\s*<td class=""tblTitulo""  bgcolor=""CCCCCC"">Tipo</td>\s*<td class=""tblTitulo""  bgcolor=""CCCCCC"">" + "\u00A0" + @"</td>\s*</tr>(?<restricoes>.*?)</table>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["restricoes"].Value;
            // Row matching runs over the whole page, not the block captured above. Any row with
            // the 20%/60%/20% three-cell layout counts, and the third cell's content is ignored.
            var matchRestricoes = Regex.Matches(sobreVeiculo, @"<tr>\s*<td class=""tblRegistro"" align=""left"" width=""20%"" bgcolor=""F2F2F2"">(?<restricao>.*?)</td>\s*<td class=""tblRegistro"" align=""left"" width=""60%"" bgcolor=""F2F2F2"">(?<tipo>.*?)</td>\s*<td class=""tblRegistro"" align=""center"" width=""20%"" bgcolor=""F2F2F2"">.*?</td>\s*</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (matchRestricoes.Count == 0)
            {
                restricoes = "NADA CONSTA";
            }
            else
            {
                // Resets the text so the loop builds the list from scratch rather than appending
                // to the raw captured HTML.
                restricoes = "";

                foreach (Match m in matchRestricoes)
                {
                    // Each restriction becomes one line, e.g. cells "Alienação" and "Fiduciária"
                    // give "ALIENAÇÃO - TIPO Fiduciária". Only the first part is upper-cased, and
                    // a trailing newline stays after the last entry.
                    restricoes += m.Groups["restricao"].Value.Trim().ToUpper() + " - TIPO " + m.Groups["tipo"].Value.Trim() + Environment.NewLine;
                }
            }
            campos.Add(new Campo(++ordem, 1, "RESTRIÇÕES", restricoes, TipoCampoEnum.CampoLinhaDupla, true));

            // Debts form group 2 and come only from the debitos page.
            campos.Add(new Campo(++ordem, 2, null, "DÉBITOS", TipoCampoEnum.Grupo, false));

            // A row needs a plain first cell, four right-aligned cells and a centred last cell.
            // Only the fee name and the single-payment value are shown; the instalment captures
            // are matched but not displayed.
            var matchDebitos = Regex.Matches(debitos, @"<tr>\s*<td>(?<taxa>.*?)</td>\s*<td class=""textright"">(?<cotaunica>.*?)</td>\s*<td class=""textright"">(?<parcela1>.*?)</td>\s*<td class=""textright"">(?<parcela2>.*?)</td>\s*<td class=""textright"">(?<parcela3>.*?)</td>\s*<td class=""textcenter"">.*?</td>\s*</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (matchDebitos.Count == 0)
            {
                // With no matching rows, no total is looked up and this message is the whole
                // group.
                campos.Add(new Campo(++ordem, 2, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (Match m in matchDebitos)
                {
                    // The fee name goes in as an unlabelled value row, and its single-payment
                    // amount follows as a labelled row. Each debit therefore adds two fields and
                    // advances ordem by two.
                    campos.Add(new Campo(++ordem, 2, null, m.Groups["taxa"].Value.Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++ordem, 2, "VALOR (COTA ÚNICA)", m.Groups["cotaunica"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }

                // The total row is told apart by its bold "TOTAL À PAGAR" label and right-aligned
                // cells. If it is absent, the total field is added with an empty value.
                var totalcotaunica = Regex.Match(debitos, @"<tr>\s*<td><b>TOTAL À PAGAR</b></td>\s*<td align=""right"">(?<cotaunica>.*?)</td>\s*<td align=""right"">(?<parcela1>.*?)</td>\s*<td align=""right"">(?<parcela2>.*?)</td>\s*<td align=""right"">(?<parcela3>.*?)</td>\s*<td align=""right"">.*?</td>\s*</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["cotaunica"].Value.Trim();
                campos.Add(new Campo(++ordem, 2, "TOTAL (COTA ÚNICA)", totalcotaunica, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
            }

            // Narrows the fine search to the fsMultas fieldset. Without that fieldset the capture
            // is empty and the match below finds zero rows.
            var multas = Regex.Match(sobreVeiculo, @"<fieldset id=""fsMultas"">(?<multas>.*?)</fieldset>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["multas"].Value;
            // The value capture ends at "</b></td>", so a row only matches when the value cell
            // closes a bold tag. The competence cell is captured but never shown.
            var matchMultas = Regex.Matches(multas, @"<tr class="".*?"">\s*<td align=""center"">(?<numauto>.*?)</td>\s*<td align=""center"">(?<datainfracao>.*?)</td>\s*<td align=""center"">(?<orgao>.*?)</td>\s*<td align=""center"">(?<competencia>.*?)</td>\s*<td align=""center"">(?<situacao>.*?)</td>\s*<td align=""center"">(?<valor>.*?)</b></td>\s*<td align=""center"">.*?</td>\s*</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // The group header is added whether or not any fine rows exist, so group 3 always
            // appears.
            campos.Add(new Campo(++ordem, 3, null, "MULTAS", TipoCampoEnum.Grupo, false));
            if (matchMultas.Count == 0)
            {
                campos.Add(new Campo(++ordem, 3, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                var qtdeMultasNaoPagas = 0;
                foreach (Match m in matchMultas)
                {
                    // Compares after trimming and upper-casing, so "Pago" or " pago " are skipped
                    // too. Every other status, including an empty one, lists five fields for that
                    // fine.
                    if (m.Groups["situacao"].Value.Trim().ToUpper() != "PAGO")
                    {
                        campos.Add(new Campo(++ordem, 3, "Nº AUTO", m.Groups["numauto"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++ordem, 3, "DATA INFRAÇÃO", m.Groups["datainfracao"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++ordem, 3, "ÓRGÃO", m.Groups["orgao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++ordem, 3, "SITUAÇÃO", m.Groups["situacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++ordem, 3, "VALOR", m.Groups["valor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                        qtdeMultasNaoPagas++;
                    }
                }

                // The total is read from the whole first page, not from the fieldset, and only
                // when at least one unpaid fine was listed.
                if (qtdeMultasNaoPagas > 0)
                {
                    var total = Regex.Match(sobreVeiculo, @"<td align=""center"" colspan=""3""><b>Valor total a pagar:</b>(?<total>.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["total"].Value.Trim();
                    campos.Add(new Campo(++ordem, 3, "TOTAL", total, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
                }
                else
                {
                    // If every matched fine is paid, the group shows the same message as when no
                    // fine rows exist at all.
                    campos.Add(new Campo(++ordem, 3, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
                }
            }

            // The field list is in display order with no sorting needed. The vehicle carries only
            // the four values set above.
            return (campos, veiculo);
        }
    }
}
