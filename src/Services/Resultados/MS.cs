/*
 * Turns two HTML pages, one with the vehicle's data and debts and one with its fines, into an
 * ordered list of display fields and a partly filled Veiculo, using regular expressions on the raw
 * markup. Fields fall into four numbered sections: vehicle data, observations, debts and fines.
 * Each section opens with a Grupo header. A single counter, ordem, numbers every field in the
 * order it is added. A missing span or table yields empty text or skipped rows rather than an
 * exception, because Groups[name].Value is an empty string on a failed match.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class MS
    {
        /// <summary>
        /// placa, renavam, debitos and multas must all be non-null. ToUpper, PadLeft, Regex.Match
        /// and Contains throw on a null instance or input. The tuple returns the field list first
        /// and the Veiculo second.
        /// </summary>
        public static (List<Campo>, Veiculo) MontaResultado(string placa, string renavam, string debitos, string multas)
        {
            var veiculo = new Veiculo();
            var retorno = new List<Campo>();
            // ordem is pre-incremented at every Add, so numbering starts at 1 and has no gaps
            // across sections: the header gets 1, PLACA 2 and RENAVAM 3.
            var ordem = 0;

            retorno.Add(new Campo(++ordem, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Grupo, false));
            retorno.Add(new Campo(++ordem, 1, "PLACA", placa.ToUpper(), TipoCampoEnum.CampoLinhaUnica));
            // Left-pads with zeros to 11 characters, so "12345" is shown as "00000012345"; longer
            // strings stay unchanged. veiculo.Renavam below keeps the unpadded input.
            retorno.Add(new Campo(++ordem, 1, "RENAVAM", renavam.PadLeft(11, '0'), TipoCampoEnum.CampoLinhaUnica));

            veiculo.Renavam = renavam;
            // The lazy .*? stops at the first closing span after the value. If the label markup is
            // absent, Chassi becomes an empty string.
            veiculo.Chassi = Regex.Match(debitos, @"<span id=""id_label_chassi"">CHASSI</span></span><br><span id=""id_ajax_label_chassi"">(?<chassi>.*?)</span>").Groups["chassi"].Value.Trim().ToUpper();
            retorno.Add(new Campo(++ordem, 1, "CHASSI", veiculo.Chassi, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "MOTOR", Regex.Match(debitos, @"<span id=""id_label_motor"">Motor</span></span><br><span id=""id_ajax_label_motor"">(?<motor>.*?)</span>").Groups["motor"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica));
            // Only this pattern and the later multi-line ones use IgnoreCase; the other vehicle
            // labels must match the exact letter case of the markup.
            retorno.Add(new Campo(++ordem, 1, "CATEGORIA", Regex.Match(debitos, @"<span id=""id_label_categoria"">Categoria</span></span><br><span id=""id_ajax_label_categoria"">(?<categoria>.*?)</span>", RegexOptions.IgnoreCase).Groups["categoria"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica));
            // Marca/Modelo, Cor and Municipio are copied to the Veiculo as well as to the list;
            // Motor and Categoria go only to the list.
            veiculo.MarcaModelo = Regex.Match(debitos, @"<span id=""id_label_marca"">Marca/Modelo</span></span><br><span id=""id_ajax_label_marca"">(?<marcamodelo>.*?)</span>").Groups["marcamodelo"].Value.Trim().ToUpper();
            retorno.Add(new Campo(++ordem, 1, "MARCA / MODELO", veiculo.MarcaModelo, TipoCampoEnum.CampoLinhaDupla));
            veiculo.Cor = Regex.Match(debitos, @"<span id=""id_label_cor"">Cor</span></span><br><span id=""id_ajax_label_cor"">(?<cor>.*?)</span>").Groups["cor"].Value.Trim().ToUpper();
            retorno.Add(new Campo(++ordem, 1, "COR", veiculo.Cor, TipoCampoEnum.CampoLinhaUnica));
            veiculo.Municipio = Regex.Match(debitos, @"<span id=""id_label_municipio"">Cidade</span></span><br><span id=""id_ajax_label_municipio"">(?<municipio>.*?)</span>").Groups["municipio"].Value.Trim().ToUpper();
            retorno.Add(new Campo(++ordem, 1, "MUNICÍPIO", veiculo.Municipio, TipoCampoEnum.CampoLinhaDupla));
            // The state is a fixed literal and is not read from the page.
            veiculo.Estado = "MS";
            // The year text is trimmed but not uppercased.
            veiculo.AnoFabricacaoModelo = Regex.Match(debitos, @"<span id=""id_label_ano_fabricacao"">Fab/Mod</span></span><br><span id=""id_ajax_label_ano_fabricacao"">(?<anofabricacaomodelo>.*?)</span>").Groups["anofabricacaomodelo"].Value.Trim();
            retorno.Add(new Campo(++ordem, 1, "ANO FABRICAÇÃO / MODELO", veiculo.AnoFabricacaoModelo, TipoCampoEnum.CampoLinhaUnica));
            // Replace removes every space inside the value, not just leading and trailing ones.
            retorno.Add(new Campo(++ordem, 1, "DATA DE EXPEDIÇÃO", Regex.Match(debitos, @"<span id=""id_label_data_expedicao_documento"">Exp\. Doc</span></span><br><span id=""id_ajax_label_data_expedicao_documento"">(?<dataexpedicaodocto>.*?)</span>").Groups["dataexpedicaodocto"].Value.Trim().Replace(" ", ""), TipoCampoEnum.CampoLinhaUnica));
            // Singleline lets the value span line breaks.
            retorno.Add(new Campo(++ordem, 1, "LICENCIAMENTO", Regex.Match(debitos, @"<span id=""id_label_licenciado_ate"">Licenciamento</span></span><br><span id=""id_ajax_label_licenciado_ate"">(?<licenciamento>.*?)</span>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["licenciamento"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnicaSimVermelho));

            #region Observações

            retorno.Add(new Campo(++ordem, 2, null, "OBSERVAÇÕES", TipoCampoEnum.Grupo, false));

            // The repeated group keeps every LI item in Captures, not just the last. A list with
            // no items still matches, with zero captures.
            var coletaObservacao = Regex.Match(debitos, @"<span id=""id_label_informativos"">Observações</span></span><br><span id=""id_ajax_label_informativos"">(?:<LI>(?<observacao>.*?)</LI>)*</span>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            var coletaDividaAtiva = Regex.Match(debitos, @"<span id=""id_label_msg_ipva""></span></span><br><span id=""id_ajax_label_msg_ipva""><div class=msgDestaque>(?<dividaativa>.*?)</div></span>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // The "none found" line appears only when there are no list items and the highlighted
            // IPVA message block is also absent.
            if (coletaObservacao.Groups["observacao"].Captures.Count == 0 && !coletaDividaAtiva.Success)
            {
                retorno.Add(new Campo(++ordem, 2, null, "NENHUMA OBSERVAÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla));
            }
            else
            {
                string observacoes = null;
                // observacoes starts as null, so the first item gets no prefix and each later item
                // is preceded by a blank line. For items A and B the result is A, a blank line,
                // then B.
                foreach (Capture capture in coletaObservacao.Groups["observacao"].Captures)
                    observacoes += (observacoes == null ? null : Environment.NewLine + Environment.NewLine) + capture.Value.Trim().ToUpper();
                if (coletaDividaAtiva.Success)
                    observacoes += (observacoes == null ? null : Environment.NewLine + Environment.NewLine) + coletaDividaAtiva.Groups["dividaativa"].Value.Trim().ToUpper().Replace("<BR>", Environment.NewLine);

                // All observations become one multi-line field rather than one field per item.
                retorno.Add(new Campo(++ordem, 2, null, observacoes, TipoCampoEnum.CampoLinhaDupla));
            }

            #endregion

            #region Débitos

            retorno.Add(new Campo(++ordem, 3, null, "DÉBITOS", TipoCampoEnum.Grupo, false));

            // Each table row with a bold description cell followed by a right-aligned value cell
            // counts as one debt. Rows with other inline styles are not matched.
            var coletaDebitos = Regex.Matches(debitos, @"<tr>\s*<td style=text-align:left;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;><b>(?<descricao>.*?)</b></td>\s*<td style=text-align:right;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;>(?<valor>.*?)</td>\s*</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (coletaDebitos.Count == 0)
            {
                retorno.Add(new Campo(++ordem, 3, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla));
            }
            else
            {
                foreach (Match debito in coletaDebitos)
                {
                    // Strips the dotted leader that follows the description. The extra false
                    // argument is passed only on the description field.
                    retorno.Add(new Campo(++ordem, 3, null, debito.Groups["descricao"].Value.Trim().ToUpper().Replace("...............:", ""), TipoCampoEnum.CampoLinhaDupla, false));
                    // The value text is kept as shown on the page, not reformatted or uppercased.
                    retorno.Add(new Campo(++ordem, 3, "VALOR", debito.Groups["valor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica));
                }
            }
            #endregion

            #region Multas

            retorno.Add(new Campo(++ordem, 4, null, "MULTAS", TipoCampoEnum.Grupo, false));

            // One match per complete fine table. All nine cells must appear in this exact order
            // and styling, otherwise that table produces no fields.
            var coletaMultas = Regex.Matches(multas, @"<table width=100% cellpadding=0 cellspacing=0>\s*<tr>\s*<td style=text-align:left;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;><b>AUTO</b></td><td style=text-align:right;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;>(?<numauto>.*?)</td></tr>\s*<tr>\s*<td style=text-align:left;background-color:#F9F9F9;padding-top:5px;padding-bottom:5px;><b>DATA HORA</b></td><td style=text-align:right;background-color:#F9F9F9;padding-top:5px;padding-bottom:5px;>(?<datainfracao>.*?)</td></tr>\s*<tr>\s*<td style=text-align:left;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;><b>VALOR</b></td><td style=text-align:right;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;>(?<valor>.*?)</td></tr>\s*<tr>\s*<td style=text-align:left;background-color:#F9F9F9;padding-top:5px;padding-bottom:5px;><b>TIPO INFRAÇÃO</b></td><td style=text-align:right;background-color:#F9F9F9;padding-top:5px;padding-bottom:5px;>(?<tipoinfracao>.*?)</td></tr>\s*<tr>\s*<td style=text-align:left;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;><b>MUNICIPIO</b></td><td style=text-align:right;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;>(?<municipio>.*?)</td></tr>\s*<tr>\s*<td colspan=2 style=text-align:left;background-color:#F9F9F9;padding-top:5px;padding-bottom:5px;><b>LOCAL</b></td></tr>\s*<tr>\s*<td colspan=2 style=text-align:left;background-color:#F9F9F9;padding-top:5px;padding-bottom:5px;>(?<local>.*?)</td></tr>\s*<tr>\s*<td colspan=2 style=text-align:left;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;><b>DESCRICAO DA INFRACAO</b></td></tr>\s*<tr>\s*<td colspan=2 style=text-align:left;background-color:#FFFFFF;padding-top:5px;padding-bottom:5px;>(?<descricao>.*?)</td></tr>\s*<tr></tr><tr><td colspan=2 class=footerBlock><b>PONTOS (?<pontos>.*?)</b></td></tr>\s*</table>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // The "no fines" message depends on the hidden quantidade_multas input being zero, not
            // on the match count. Without that input, the section holds only what the tables
            // matched.
            if (multas.Contains("<input type=\"hidden\" name=\"quantidade_multas\" value=\"0\">"))
            {
                retorno.Add(new Campo(++ordem, 4, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla));
            }
            else
            {
                // Each fine adds eight fields in display order, which differs from the order of
                // the cells in the table.
                foreach (Match multa in coletaMultas)
                {
                    retorno.Add(new Campo(++ordem, 4, "NÚM AUTO", multa.Groups["numauto"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++ordem, 4, null, multa.Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retorno.Add(new Campo(++ordem, 4, "LOCAL", multa.Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retorno.Add(new Campo(++ordem, 4, "TIPO", multa.Groups["tipoinfracao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++ordem, 4, "DATA INFRAÇÃO", multa.Groups["datainfracao"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++ordem, 4, "MUNICÍPIO", multa.Groups["municipio"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++ordem, 4, "PONTOS", multa.Groups["pontos"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++ordem, 4, "VALOR", multa.Groups["valor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica));
                }
            }

            #endregion

            return (retorno, veiculo);
        }
    }
}
