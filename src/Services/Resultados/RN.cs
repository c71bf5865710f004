/*
 * Turns one HTML result page into a numbered list of display fields and a partly filled Veiculo,
 * using only regular expressions matched against literal markup. MontaResultado walks six groups
 * in a fixed order: vehicle data, debt totals, debt listing, citations, fines and appeals. Each
 * group opens with a heading entry, and Campo entries are appended after it. A single counter
 * shared by every section numbers the entries from 1, so the order of the Add calls is the order
 * of the output. A pattern that finds nothing yields an empty string rather than an error, so a
 * change in the page layout shows up as blank values, not as an exception.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class RN
    {
        /// <summary>
        /// A null input throws ArgumentNullException at the first Regex.Match. An empty string
        /// still returns every heading and label with empty values. The debt, citation and fine
        /// groups each get their "NENHUM/NENHUMA ... ENCONTRADO/A" entry. The appeals group has
        /// only its heading, because the empty string lacks the no-appeal sentence and no appeal
        /// row matches.
        /// </summary>
        public static (List<Campo>, Veiculo) MontaResultado(string input)
        {
            // Only MarcaModelo, AnoFabricacaoModelo, Cor and Municipio are assigned here; every
            // other Veiculo member keeps whatever the constructor gives it.
            Veiculo veiculo = new Veiculo();
            List<Campo> dadosCarregados = new List<Campo>();
            // Pre-incremented at every Add, so numbering starts at 1 and runs across all groups.
            // Inserting or removing an entry shifts the number of every later entry.
            int countLinhas = 0;

            #region Dados do Veículo
            {
                // The second argument is the group number, 1 to 6 in this method. Heading entries
                // pass a null label and carry the group title as their value.
                dadosCarregados.Add(new Campo(++countLinhas, 1, null, "SOBRE O VEÍCULO", TipoCampoEnum.Grupo, false));

                // Every field pattern below has the same shape: a literal TD tag, the label, <BR>,
                // then a SPAN whose content is captured lazily up to the first </SPAN></TD>.
                // Singleline lets that content span line breaks. IgnoreCase only relaxes letter
                // case, so spaces, quotes and class lists must match the page exactly. If there is
                // no match, Groups[...].Value is an empty string, and Trim and ToUpper on it are
                // harmless.
                var placa = Regex.Match(input, "<TD class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\">Placa<BR><SPAN CLASS=\"celnlef\" >(?<placa>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["placa"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "PLACA", placa, TipoCampoEnum.CampoLinhaUnica));

                var renavam = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaFina titcel\">Renavam<BR><SPAN CLASS=\"celnlef\" >(?<renavam>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["renavam"].Value.Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "RENAVAM", renavam, TipoCampoEnum.CampoLinhaUnica));

                var placaAnterior = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaFina titcel\">Placa Anterior<BR><SPAN CLASS=\"celnlef\" >(?<placaanterior>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["placaanterior"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "PLACA ANTERIOR", placaAnterior, TipoCampoEnum.CampoLinhaUnica));

                // The two spaces after "<TD" are part of the pattern; a page with a single space
                // there would leave TIPO empty. The same applies to the ESPÉCIE, CARROCERIA and
                // MARCA/MODELO patterns.
                var tipoVeiculo = Regex.Match(input, "<TD  class=\"bordaAbaixoFina bordaDireitaFina titcel\" colspan=\"2\">Tipo<BR><SPAN CLASS=\"celnlef\" >(?<tipo>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["tipo"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "TIPO", tipoVeiculo, TipoCampoEnum.CampoLinhaUnica));

                var categoria = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaFina titcel\">Categoria<BR><SPAN CLASS=\"celnlef\" >(?<categoria>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["categoria"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "CATEGORIA", categoria, TipoCampoEnum.CampoLinhaUnica));

                var especieVeiculo = Regex.Match(input, "<TD  class=\"bordaAbaixoFina bordaDireitaFina titcel\">Espécie<BR><SPAN CLASS=\"celnlef\" >(?<especie>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["especie"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "ESPÉCIE", especieVeiculo, TipoCampoEnum.CampoLinhaUnica));

                var qtdLugares = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaGrossa titcel\">Lugares<BR><SPAN CLASS=\"celnlef\" >(?<lugares>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["lugares"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "LUGARES", qtdLugares, TipoCampoEnum.CampoLinhaUnica));

                // The "\d+-" before the group requires and drops a numeric code prefix. For
                // example, span text "42-MARCA X" yields "MARCA X". If the prefix is missing, the
                // whole match fails and the value is empty.
                veiculo.MarcaModelo = Regex.Match(input, "<TD  COLSPAN=\"3\" class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\" >Marca/Modelo<BR><SPAN CLASS=\"celnlef\"  >\\d+-(?<marcamodelo>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["marcamodelo"].Value.ToUpper().Trim();
                // Collapses runs of whitespace, including line breaks, into one space. For
                // example, "MARCA   /\n  X" becomes "MARCA / X".
                veiculo.MarcaModelo = Regex.Replace(veiculo.MarcaModelo, "\\s+", " ");
                dadosCarregados.Add(new Campo(++countLinhas, 1, "MARCA/MODELO", veiculo.MarcaModelo, TipoCampoEnum.CampoLinhaDupla));

                veiculo.AnoFabricacaoModelo = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaFina titcel\">Fabricação/Modelo<BR><SPAN CLASS=\"celnlef\" >(?<anofabricacaomodelo>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["anofabricacaomodelo"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "ANO FABRICAÇÃO/MODELO", veiculo.AnoFabricacaoModelo, TipoCampoEnum.CampoLinhaUnica));

                var combustivel = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaFina titcel\">Combustível<BR><SPAN CLASS=\"celnlef\" >(?<combustivel>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["combustivel"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "COMBUSTÍVEL", combustivel, TipoCampoEnum.CampoLinhaUnica));

                // Same numeric-prefix rule as MARCA/MODELO: "4-BRANCA" gives "BRANCA".
                veiculo.Cor = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaFina titcel\">Cor<BR><SPAN CLASS=\"celnlef\" >\\d+-(?<cor>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["cor"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "COR", veiculo.Cor, TipoCampoEnum.CampoLinhaUnica));

                var tipoCarroceria = Regex.Match(input, "<TD  class=\"bordaAbaixoFina bordaDireitaGrossa titcel\">Carroceria<BR><SPAN CLASS=\"celnlef\" >(?<carroceria>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["carroceria"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "CARROCERIA", tipoCarroceria, TipoCampoEnum.CampoLinhaUnica));

                var proprietario = Regex.Match(input, "<TD COLSPAN=\"6\" class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\">Nome do Proprietário<BR><SPAN CLASS=\"celnlef\" >(?<proprietario>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["proprietario"].Value.Trim().ToUpper();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "PROPRIETÁRIO", proprietario, TipoCampoEnum.CampoLinhaDupla));

                var proprietarioAnterior = Regex.Match(input, "<TD COLSPAN=\"6\" class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\">Proprietário Anterior<BR><SPAN CLASS=\"celnlef\" >(?<proprietarioanterior>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["proprietarioanterior"].Value.Trim().ToUpper();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "PROPRIETÁRIO ANTERIOR", proprietarioAnterior, TipoCampoEnum.CampoLinhaDupla));

                // The optional font wrapper sits outside the lazy capture. The lazy group stops
                // before "</font></SPAN>", so the colour tag is excluded whether or not it is
                // present.
                var situacaoLacre = Regex.Match(input, "<TD COLSPAN=\"2\" class=\"bordaAbaixoFina bordaDireitaGrossa titcel\">Situação Lacre<BR><SPAN CLASS=\"celnlef\" >(?:<font color=\"red\">)?(?<situacaolacre>.*?)(?:</font>)?</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["situacaolacre"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "SITUAÇÃO DO LACRE", situacaoLacre, TipoCampoEnum.CampoLinhaDupla));

                veiculo.Municipio = Regex.Match(input, "<TD COLSPAN=\"3\" class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\">Município de Emplacamento<BR><SPAN CLASS=\"celnlef\" >(?<municipio>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["municipio"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "MUNICÍPIO", veiculo.Municipio, TipoCampoEnum.CampoLinhaDupla));

                var licenciadoAte = Regex.Match(input, "<TD COLSPAN=\"3\" class=\"bordaAbaixoFina bordaDireitaFina titcel\">Licenciado até<BR><SPAN CLASS=\"celnlef\" >(?<licenciadoate>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["licenciadoate"].Value.ToUpper().Trim();

                // Value is never null here, so this check only skips the cleanup for an empty
                // match.
                if (!string.IsNullOrEmpty(licenciadoAte))
                {
                    // The text was already upper-cased above, so a lowercase "</a>" in the page
                    // has become "</A>" and the case-sensitive Replace still removes it. The same
                    // holds for the opening "<A STYLE" tag, which the pattern matches without
                    // IgnoreCase.
                    licenciadoAte = Regex.Replace(licenciadoAte, "<A STYLE.*?>", "", RegexOptions.Singleline).Replace("</A>", "");
                }
                dadosCarregados.Add(new Campo(++countLinhas, 1, "LICENCIADO ATÉ", licenciadoAte, TipoCampoEnum.CampoLinhaDupla));

                var adquiridoEm = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaFina titcel\">Adquirido em<BR><SPAN CLASS=\"celnlef\" >(?<adquiridoem>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["adquiridoem"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "ADQUIRIDO EM", adquiridoEm, TipoCampoEnum.CampoLinhaUnica));

                var situacao = Regex.Match(input, "<TD class=\"bordaAbaixoFina bordaDireitaGrossa titcel\">Situação<BR><SPAN CLASS=\"celnlef\" >(?<situacao>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["situacao"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "SITUAÇÃO", situacao, TipoCampoEnum.CampoLinhaUnica));

                var restricaoAVenda = Regex.Match(input, "<TD COLSPAN=\"6\" class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\">Restrição à Venda<BR><SPAN CLASS=\"celnlef\">(?<restricaoavenda>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["restricaoavenda"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "RESTRIÇÃO À VENDA", restricaoAVenda, TipoCampoEnum.CampoLinhaDupla));

                // The year in the label is captured separately and must be exactly four digits,
                // while the span text is the value.
                var carneLicenciamento = Regex.Match(input, "<TD COLSPAN=\"2\" class=\"bordaAbaixoFina bordaDireitaGrossa titcel\">Carnê de Licenciamento (?<anocarne>\\d{4})<BR><SPAN CLASS=\"celnlef\">(?<carnegerado>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                // The label is built from the captured year. With no match it becomes "CARNÊ DE
                // LICENCIAMENTO " with a trailing space and an empty value.
                dadosCarregados.Add(new Campo(++countLinhas, 1, "CARNÊ DE LICENCIAMENTO " + carneLicenciamento.Groups["anocarne"].Value, carneLicenciamento.Groups["carnegerado"].Value.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla));

                var informacoesPendentesFinanceirasSNG = Regex.Match(input, "<TD COLSPAN=\"8\" class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaGrossa titcel\">Informações PENDENTES originadas das financeiras via SNG - Sistema Nacional de Gravame<BR><SPAN CLASS=\"celnlef\">(?<informacoespendentes>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["informacoespendentes"].Value.ToUpper().Trim();
                // Collapses line breaks and indentation inside the pending-lien text into single
                // spaces, so the value reads as one line.
                informacoesPendentesFinanceirasSNG = Regex.Replace(informacoesPendentesFinanceirasSNG, "\\s+", " ");
                dadosCarregados.Add(new Campo(++countLinhas, 1, "INFORMAÇÕES PENDENTES DAS FINANCEIRAS VIA SNG", informacoesPendentesFinanceirasSNG, TipoCampoEnum.CampoLinhaDupla));

                // The "\s*" between the two class names accepts any amount of whitespace there,
                // unlike the other patterns.
                var impedimentos = Regex.Match(input, "<TD COLSPAN=\"8\" class=\"bordaEsquerdaGrossa\\s*bordaDireitaGrossa titcel\">Impedimentos<BR><SPAN CLASS=\"celnlef\">(?<impedimentos>.*?)</SPAN></TD>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["impedimentos"].Value.ToUpper().Trim();
                dadosCarregados.Add(new Campo(++countLinhas, 1, "IMPEDIMENTOS", impedimentos, TipoCampoEnum.CampoLinhaDupla));
            }
            #endregion

            #region Débitos
            {
                // Group 2 holds the four debt totals and their sum. The individual debts go to
                // group 3 below.
                dadosCarregados.Add(new Campo(++countLinhas, 2, null, "DÉBITOS", TipoCampoEnum.Grupo, false));

                // Takes the inner block of this div up to the first "</div>" followed by another
                // "</div>". The result feeds both the no-debt check and the row listing below, but
                // the totals are matched against the whole input.
                var debitosContent = Regex.Match(input, "<div id=\"exibir_servicos_03\">(?<listagemdebitos>.*?)</div>\\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["listagemdebitos"].Value;

                // When the page states there are no open debts, all five totals are written as
                // "0,00" without parsing any amounts.
                if (debitosContent.Contains("Nenhum débito em aberto cadastrado para este veículo."))
                {
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "TAXAS DETRAN", "0,00", TipoCampoEnum.CampoLinhaUnica));
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "SEGURO DPVAT", "0,00", TipoCampoEnum.CampoLinhaUnica));
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "IPVA", "0,00", TipoCampoEnum.CampoLinhaUnica));
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "MULTAS", "0,00", TipoCampoEnum.CampoLinhaUnica));
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "TOTAL DOS DÉBITOS", "0,00", TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
                }
                else
                {
                    Match taxasDetran = null;

                    // One pattern captures all four totals from a single table row. If the layout
                    // of any cell differs, the whole match fails and all four values come out
                    // empty together.
                    taxasDetran = Regex.Match(input, "<TR>\\s*<TD WIDTH=\"16%\" CLASS=\"bordaEsquerdaGrossa bordaDireitaFina titcel\">Taxas Detran<BR><SPAN CLASS=\"celrig\">(?<taxasdetran>.*?)</SPAN></TD>\\s*<TD WIDTH=\"16%\" CLASS=\"bordaDireitaFina titcel\">Seguro DPVAT<BR><SPAN CLASS=\"celrig\">(?<dpvat>.*?)</SPAN></TD>\\s*<TD WIDTH=\"16%\" CLASS=\"bordaDireitaFina titcel\">IPVA<BR><SPAN CLASS=\"celrig\">(?<ipva>.*?)</SPAN></TD>\\s*<TD WIDTH=\"16%\" CLASS=\"bordaDireitaGrossa titcel\">Multas<BR><SPAN CLASS=\"celrig\">(?<multas>.*?)</SPAN></TD>\\s*</TR>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                    dadosCarregados.Add(new Campo(++countLinhas, 2, "TAXAS DETRAN", taxasDetran.Groups["taxasdetran"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica));
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "SEGURO DPVAT", taxasDetran.Groups["dpvat"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica));
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "IPVA", taxasDetran.Groups["ipva"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica));
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "MULTAS", taxasDetran.Groups["multas"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica));
                    // The total is taken from the third cell of the "Total dos Débitos" row, after
                    // the literal "R$". The middle cell's content is matched but skipped.
                    dadosCarregados.Add(new Campo(++countLinhas, 2, "TOTAL DOS DÉBITOS", Regex.Match(input, "<TD COLSPAN=\"4\" CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celrig\"><B>Total dos Débitos</B></TD>\\s*<TD CLASS=\"bordaAbaixoFina bordaDireitaFina celrig\"><B>.*?</B></TD>\\s*<TD CLASS=\"bordaAbaixoFina bordaDireitaGrossa celrig\"><B>R\\$(?<total>.*?)</B></TD>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["total"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
                }

                // This heading is added in both branches, so the listing group always follows the
                // totals.
                dadosCarregados.Add(new Campo(++countLinhas, 3, null, "LISTAGEM DOS DÉBITOS", TipoCampoEnum.Grupo, false));

                // Each debt is one table row with five cells. Only the class (the link text), the
                // due date and the current value are written out below.
                MatchCollection debitos = Regex.Matches(debitosContent, "<TR>\\s*<TD COLSPAN=\"2\" CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina celnlef\"><A .*?>(?<classe>.*?)</A></TD>\\s*<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina celncen\">(?<numguia>.*?)</TD>\\s*<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina celncen\">(?<vencto>.*?)</TD>\\s*<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina celnrig\">(?<valornominal>.*?)</TD>\\s*<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina bordaDireitaGrossa celnrig\">(?<valoratual>.*?)</TD>\\s*</TR>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                // On a page with the no-debt sentence, this branch also runs, so group 2 shows
                // zero totals and group 3 shows this message.
                if (debitos.Count == 0)
                {
                    dadosCarregados.Add(new Campo(++countLinhas, 3, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla));
                }
                else
                {
                    foreach (Match m in debitos)
                    {
                        // Each matched debt adds three consecutive entries: an unlabelled class
                        // line, then its due date and value.
                        dadosCarregados.Add(new Campo(++countLinhas, 3, null, m.Groups["classe"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 3, "VENCIMENTO", m.Groups["vencto"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 3, "VALOR", m.Groups["valoratual"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica));
                    }
                }
            }
            #endregion

            #region Autuações
            {
                dadosCarregados.Add(new Campo(++countLinhas, 4, null, "AUTUAÇÕES", TipoCampoEnum.Grupo, false));

                // Citations come from a separate div, cut with the same "</div></div>" boundary
                // rule as the debts.
                var autuacoesContent = Regex.Match(input, "<div id=\"exibir_servicos_10\">(?<autuacoes>.*?)</div>\\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups["autuacoes"].Value;
                // The description's second line has the form "Em <city> no dia <date>". The two
                // lazy groups split it at the literal " no dia ". The location is the first line
                // of the third cell; its second line is matched but discarded.
                var autuacoes = Regex.Matches(autuacoesContent, "<TR>\\s*<TD NOWRAP CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celnlef8\">\\s*<TABLE BORDER=\"0\" CELLPADDING=\"0\" CELLSPACING=\"0\" WIDTH=\"100%\">\\s*<TR>\\s*<TD NOWRAP\" CLASS=\"celnlef8\">(?<numauto>.*?)</TD>\\s*</TR>\\s*<TR><TD CLASS=\"celnrig8\">(?<situacao>.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*<TD COLSPAN=\"3\" CLASS=\"bordaAbaixoFina bordaDireitaFina celnlef8\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD CLASS=\"celnlef8\">(?<descricao>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">Em (?<cidade>.*?) no dia (?<datainfracao>.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*<TD COLSPAN=\"3\" CLASS=\"bordaAbaixoFina bordaDireitaGrossa celnlef8\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD CLASS=\"celnlef8\">(?<local>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">.*?</TD></TR>\\s*</TABLE>\\s*</TD>\\s*</TR>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                // No citation rows, including when the div itself is absent, produces a single
                // message entry instead of an empty group.
                if (autuacoes.Count == 0)
                {
                    dadosCarregados.Add(new Campo(++countLinhas, 4, null, "NENHUMA AUTUAÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla));
                }
                else
                {
                    foreach (Match m in autuacoes)
                    {
                        // Each citation adds five entries in a fixed order: description, location,
                        // municipality, notice number, date.
                        dadosCarregados.Add(new Campo(++countLinhas, 4, null, m.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 4, "LOCAL", m.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 4, "MUNICÍPIO", m.Groups["cidade"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 4, "NÚMERO AUTO", m.Groups["numauto"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 4, "DATA DA INFRAÇÃO", m.Groups["datainfracao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica));
                    }
                }
            }
            #endregion

            #region Multas
            {
                dadosCarregados.Add(new Campo(++countLinhas, 5, null, "MULTAS", TipoCampoEnum.Grupo, false));

                // Fines use their own div. Their rows differ from citations mainly in the outer TD
                // attributes, so the two patterns cannot be swapped.
                var multasContent = Regex.Match(input, "<div id=\"exibir_servicos_04\">(?<multas>.*?)</div>\\s*</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["multas"].Value;
                // The city/date split works as in the citations, but here the situation text is
                // also written out.
                var multas = Regex.Matches(multasContent, "<TR>\\s*<TD NOWRAP class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina\">\\s*<TABLE BORDER=\"0\" CELLPADDING=\"0\" CELLSPACING=\"0\" WIDTH=\"100%\">\\s*<TR><TD CLASS=\"celnlef8\">(?<numauto>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnrig8\">(?<situacao>.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*<TD COLSPAN=\"3\" class=\"bordaAbaixoFina bordaDireitaFina\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD CLASS=\"celnlef8\">(?<descricao>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">Em (?<cidade>.*?) no dia (?<datainfracao>.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*<TD COLSPAN=\"3\" class=\"bordaAbaixoFina bordaDireitaGrossa\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD CLASS=\"celnlef8\">(?<local>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">.*?</TD></TR>\\s*</TABLE>\\s*</TD>\\s*</TR>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                if (multas.Count == 0)
                {
                    dadosCarregados.Add(new Campo(++countLinhas, 5, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla));
                }
                else
                {
                    // Each fine adds six entries, with SITUAÇÃO between the notice number and the
                    // date.
                    foreach (Match m in multas)
                    {
                        dadosCarregados.Add(new Campo(++countLinhas, 5, null, m.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 5, "LOCAL", m.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 5, "MUNICÍPIO", m.Groups["cidade"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 5, "NÚMERO AUTO", m.Groups["numauto"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 5, "SITUAÇÃO", m.Groups["situacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 5, "DATA DA INFRAÇÃO", m.Groups["datainfracao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla));
                    }
                }
            }
            #endregion

            #region Recursos
            {
                dadosCarregados.Add(new Campo(++countLinhas, 6, null, "RECURSOS", TipoCampoEnum.Grupo, false));

                // string.Contains is an ordinal, case-sensitive match, so this sentence must
                // appear in the page exactly as written, wording included. Unlike the other
                // groups, the check runs on the whole input.
                if (input.Contains("Nenhuma Processo de Recurso de Infração cadastrado para este veículo até o momento."))
                {
                    dadosCarregados.Add(new Campo(++countLinhas, 6, null, "NENHUM RECURSO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla));
                }
                else
                {
                    // Reached only without the no-appeal sentence. If no row then matches, the
                    // group ends with just its heading and no message entry.
                    var recursosContent = Regex.Match(input, "<div id=\"exibir_servicos_09\">(?<recursos>.*?)</div>\\s*</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["recursos"].Value;
                    // Each appeal row has four cells of small three-line tables. The optional <B>
                    // around the process type sits outside its lazy capture, so bold tags are
                    // dropped. Non-capturing ".*?" lines are matched only to keep the row aligned.
                    var recursos = Regex.Matches(recursosContent, "<TR>\\s*<TD class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD NOWRAP CLASS=\"celnlef8\">(?:<B>)?(?<processo>.*?)(?:</B>)?</TD></TR>\\s*<TR><TD NOWRAP CLASS=\"celnlef8\">(?<numeroprocesso>.*?)</TD></TR>\\s*<TR><TD NOWRAP CLASS=\"celnlef8\">(?<observacao>.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*<TD class=\"bordaAbaixoFina bordaDireitaFina\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD NOWRAP CLASS=\"celnlef8\">(?<numauto>.*?)</TD></TR>\\s*<TR><TD NOWRAP CLASS=\"celnlef8\">(?:.*?)</TD></TR>\\s*<TR><TD NOWRAP CLASS=\"celnlef8\">(?:.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*<TD class=\"bordaAbaixoFina bordaDireitaFina\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD NOWRAP CLASS=\"celnlef8\">(?<descricao>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">(?<municipio>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">(?<local>.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*<TD class=\"bordaAbaixoFina bordaDireitaGrossa\">\\s*<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\\s*<TR><TD CLASS=\"celnlef8\">(?<resultado>.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">(?:.*?)</TD></TR>\\s*<TR><TD CLASS=\"celnlef8\">(?:.*?)</TD></TR>\\s*</TABLE>\\s*</TD>\\s*</TR>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                    foreach (Match m in recursos)
                    {
                        // Joins number, type and remark into one value. For example, "123",
                        // "DEFESA" and "OBS" give "123 - DEFESA" then Environment.NewLine then
                        // "OBS". The line break therefore depends on the platform.
                        dadosCarregados.Add(new Campo(++countLinhas, 6, "PROCESSO", m.Groups["numeroprocesso"].Value.Trim().ToUpper() + " - " + m.Groups["processo"].Value.Trim().ToUpper() + Environment.NewLine + m.Groups["observacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 6, "NÚMERO AUTO", m.Groups["numauto"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 6, null, m.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 6, "LOCAL", m.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        dadosCarregados.Add(new Campo(++countLinhas, 6, "MUNICÍPIO", m.Groups["municipio"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        // The result comes from the first line of the fourth cell; the other two
                        // lines of that cell are not kept.
                        dadosCarregados.Add(new Campo(++countLinhas, 6, "RESULTADO", m.Groups["resultado"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla));
                    }
                }
            }
            #endregion


            // The list order matches the counter values; the Veiculo carries only the four fields
            // set in the vehicle section.
            return (dadosCarregados, veiculo);
        }
    }
}
