/*
 * Turns one vehicle lookup result into an ordered list of display rows, each with a running row
 * number, a section number, an optional label, a value and a row type. The record at index 0 fills
 * the vehicle section and the debt totals. Its debts are then bucketed by debt group, and each
 * bucket becomes a section of its own. Three named buckets are laid out by Exercicio and debt
 * type, and every other bucket is laid out by due date, with details parsed from the fine text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.PE;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class PE
    {
        /// <summary>
        /// Only the first element of ConsultaVeiculoDadosResult is read, so an empty result throws
        /// before any row is built. The plate comes from the caller, not from the record.
        /// </summary>
        public static List<Campo> MontaResultado(Detran detran, string placa)
        {
            var r = new List<Campo>();

            // Every row shares this counter: ++idx numbers rows 1, 2, 3... in the order they are
            // added, and optional rows that are skipped leave no gap.
            int idx = 0;

            var veiculo = detran.ConsultaVeiculoDadosResult[0];

            r.Add(new Campo(++idx, 1, null, "SOBRE O VEÍCULO", TipoCampoEnum.Grupo, false));
            r.Add(new Campo(++idx, 1, "PLACA", placa.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "CHASSI", veiculo.SChassi.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "MODELO", veiculo.SMarcaVeiculo.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            r.Add(new Campo(++idx, 1, "ANO FABRICAÇÃO/MODELO", veiculo.SAnoFabricacao.Trim() + "/" + veiculo.SAnoModelo.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "COMBUSTÍVEL", veiculo.SCombustivel.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "CATEGORIA", veiculo.SCategoriaVeiculo.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "PASSAGEIROS", veiculo.SCapPassag.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "COR", veiculo.SCorVeiculo.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "SITUAÇÃO DO VEÍCULO", veiculo.SSituacao.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            r.Add(new Campo(++idx, 1, "PENDÊNCIA", (string.IsNullOrWhiteSpace(veiculo.Pendente766) ? "NADA CONSTA" : veiculo.Pendente766.Trim().ToUpper()), TipoCampoEnum.CampoLinhaDupla, true));
            r.Add(new Campo(++idx, 1, "RESTRIÇÕES", (string.IsNullOrWhiteSpace(veiculo.SNomeRestr1) ? "NADA CONSTA" : veiculo.SNomeRestr1.Trim().ToUpper()), TipoCampoEnum.CampoLinhaDupla, false));
            // Restrictions 2 to 4 are added only when present and carry no label, so they read as
            // continuation lines under RESTRIÇÕES. Example: with restrictions 1 and 3 filled,
            // RESTRIÇÕES is row 11 and restriction 3 is row 12.
            if (!string.IsNullOrWhiteSpace(veiculo.SNomeRestr2)) r.Add(new Campo(++idx, 1, null, veiculo.SNomeRestr2.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
            if (!string.IsNullOrWhiteSpace(veiculo.SNomeRestr3)) r.Add(new Campo(++idx, 1, null, veiculo.SNomeRestr3.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
            if (!string.IsNullOrWhiteSpace(veiculo.SNomeRestr4)) r.Add(new Campo(++idx, 1, null, veiculo.SNomeRestr4.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
            r.Add(new Campo(++idx, 2, null, "DÉBITOS", TipoCampoEnum.Grupo, false));
            r.Add(new Campo(++idx, 2, "TOTAL PARCELADO", veiculo.OTotais.TotalParcelado.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 2, "TOTAL ÚNICA", veiculo.OTotais.TotalUnica.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

            // The counter is pre-incremented per bucket, so the first debt bucket is section 3,
            // the next is 4, and so on. Buckets follow the order in which their key first appears
            // in ODebitos. Trimming and uppercasing the key merges spellings that differ only in
            // spacing or case.
            int iGrupoDebito = 2;
            foreach (var grupo in (from x in veiculo.ODebitos group x by x.GrupoDebito.Trim().ToUpper()))
            {

                if (new string[] { "LICENCIAMENTO", "IPVA COMPLEMENTAR", "TAXAS DETRAN" }.Contains(grupo.Key))
                {
                    r.Add(new Campo(++idx, ++iGrupoDebito, null, $"{grupo.Key}", TipoCampoEnum.Grupo, false));
                    // A bucket holding one debt whose ValorReal is exactly 0,00, compared before
                    // trimming, shows NADA CONSTA instead of a zero-valued item.
                    if (grupo.Count() == 1 && grupo.First().ValorReal == "0,00")
                    {
                        r.Add(new Campo(++idx, iGrupoDebito, null, "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla, false));
                    }
                    else
                    {
                        // Years are grouped on the raw Exercicio string; a blank one still gets a
                        // subgroup row, but with empty text.
                        foreach (var exercicios in (from x in grupo group x by x.Exercicio))
                        {
                            r.Add(new Campo(++idx, iGrupoDebito, null, string.IsNullOrWhiteSpace(exercicios.Key) ? "" : $"EXERCÍCIO {exercicios.Key}", TipoCampoEnum.SubGrupo, false));
                            foreach (var it in (from x in exercicios select x).OrderBy(x => x.TipoDebito))
                            {
                                // Parcela 99 is shown as ÚNICA: Parcela 2 gives IPVA - COTA 2,
                                // while Parcela 99 gives IPVA - COTA ÚNICA.
                                r.Add(new Campo(++idx, iGrupoDebito, null, (it.TipoDebito == "IPVA") ? $"IPVA - COTA {(it.Parcela == "99" ? "ÚNICA" : it.Parcela)}" : $"{it.TipoDebito}", TipoCampoEnum.CampoLinhaDupla, false));
                                if (it.DataVencimento.HasValue)
                                {
                                    r.Add(new Campo(++idx, iGrupoDebito, "VENCIMENTO", it.DataVencimento.Value.ToString("dd/MM/yyyy"), TipoCampoEnum.CampoLinhaUnica, false));
                                }
                                r.Add(new Campo(++idx, iGrupoDebito, "VALOR", it.ValorReal.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                            }
                        }
                    }

                }
                else
                {
                    r.Add(new Campo(++idx, ++iGrupoDebito, null, $"{grupo.Key}", TipoCampoEnum.Grupo, false));
                    if (grupo.Count() == 1 && grupo.First().ValorReal == "0,00")
                    {
                        r.Add(new Campo(++idx, iGrupoDebito, null, "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla, false));
                    }
                    else
                    {
                        // Debts without a due date sort first; the sort is stable, so ties keep
                        // their source order.
                        foreach (var it in (from x in grupo select x).OrderBy(x => x.DataVencimento))
                        {
                            // Each group is greedy and Singleline lets it span line breaks, so a
                            // label that occurs twice splits at its last occurrence. IgnoreCase
                            // accepts any casing of the labels.
                            var dadosMulta = Regex.Match(it.Multa, @"Lote:(?<lote>.*)Ag.Autuador:(?<agente>.*)Serie:(?<serie>.*)Auto:(?<auto>.*)Infracao:(?<infracao>.*)Data:(?<data>.*)Local:(?<local>.*)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                            if (dadosMulta.Success)
                            {
                                r.Add(new Campo(++idx, iGrupoDebito, null, $"{dadosMulta.Groups["infracao"].Value.Trim().ToUpper()}", TipoCampoEnum.CampoLinhaDupla, false));
                                r.Add(new Campo(++idx, iGrupoDebito, "AUTO", $"{dadosMulta.Groups["auto"].Value.Trim().ToUpper()}", TipoCampoEnum.CampoLinhaUnica, false));
                                r.Add(new Campo(++idx, iGrupoDebito, "DATA INFRAÇÃO", $"{dadosMulta.Groups["data"].Value.Trim().ToUpper()}", TipoCampoEnum.CampoLinhaUnica, false));
                                r.Add(new Campo(++idx, iGrupoDebito, "LOCAL", $"{dadosMulta.Groups["local"].Value.Trim().ToUpper()}", TipoCampoEnum.CampoLinhaDupla, false));
                            }
                            // This step is reached even when the fine text did not match, so such
                            // a debt gets only due date and value rows.
                            if (it.DataVencimento.HasValue)
                            {
                                r.Add(new Campo(++idx, iGrupoDebito, "VENCIMENTO", it.DataVencimento.Value.ToString("dd/MM/yyyy"), TipoCampoEnum.CampoLinhaUnica, false));
                            }

                            r.Add(new Campo(++idx, iGrupoDebito, "VALOR", it.ValorReal.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                        }
                    }
                }

            }
            return r;
        }
    }
}
