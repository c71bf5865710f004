/*
 * Turns a combined vehicle, debt and infraction extract into an ordered list of display rows in
 * five fixed sections: vehicle data, LICENCIAMENTO, IPVA, AUTUAÇÕES and MULTAS. A single counter
 * numbers every row in the order it is added, and each row gets its section number as a literal.
 * Optional vehicle fields come from a keyed lookup and appear only when non-blank. Each debt
 * section then shows either a placeholder row or its items followed by a TOTAL row.
 */
using System;
using System.Collections.Generic;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.PR;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class PR
    {
        /// <summary>
        /// Plate, RENAVAM, chassis, model, year and situation are read directly from
        /// VeiculoExtratoLevelDetail and are always emitted. Owner, municipality, fuel, category
        /// and color rows appear only when the keyed lookup yields a non-blank value.
        /// </summary>
        public static List<Campo> MontaResultado(DetranPR obj)
        {
            var r = new List<Campo>();
            // Skipped conditional rows consume no number. Example: with none of the five optional
            // fields, SITUAÇÃO DO VEÍCULO is row 7 and the LICENCIAMENTO header is row 8; with all
            // five, they are rows 12 and 13.
            int idx = 0;

            r.Add(new Campo(++idx, 1, null, "SOBRE O VEÍCULO", TipoCampoEnum.Grupo, false));
            r.Add(new Campo(++idx, 1, "PLACA", obj.VeiculoExtratoLevelDetail.Placa.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "RENAVAM", obj.VeiculoExtratoLevelDetail.Renavam.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            r.Add(new Campo(++idx, 1, "CHASSI", obj.VeiculoExtratoLevelDetail.ChassiStl.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // A null at any step of the null-conditional chain yields null, which
            // IsNullOrWhiteSpace treats as blank, so the row is skipped. The same chain is
            // repeated inside the Add so that the value shown is the value that was tested.
            if (!string.IsNullOrWhiteSpace(obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["nomeProprietario"]))
            {
                r.Add(new Campo(++idx, 1, "PROPRIETÁRIO", obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["nomeProprietario"]?.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            }
            if (!string.IsNullOrWhiteSpace(obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["municipioEmplacamento"]))
            {
                r.Add(new Campo(++idx, 1, "MUNICÍPIO", obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["municipioEmplacamento"]?.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            }
            r.Add(new Campo(++idx, 1, "MODELO", obj.VeiculoExtratoLevelDetail.Modelo.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            r.Add(new Campo(++idx, 1, "ANO FABRICAÇÃO/MODELO", obj.VeiculoExtratoLevelDetail.AnomodeloStc.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            if (!string.IsNullOrWhiteSpace(obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["tipoCombustivel"]))
            {
                r.Add(new Campo(++idx, 1, "COMBUSTÍVEL", obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["tipoCombustivel"]?.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            }
            if (!string.IsNullOrWhiteSpace(obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["categoria"]))
            {
                r.Add(new Campo(++idx, 1, "CATEGORIA", obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["categoria"]?.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            }
            if (!string.IsNullOrWhiteSpace(obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["cor"]))
            {
                r.Add(new Campo(++idx, 1, "COR", obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranConsultarVeiculo["cor"]?.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            }
            r.Add(new Campo(++idx, 1, "SITUAÇÃO DO VEÍCULO", obj.VeiculoExtratoLevelDetail.Situacao.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));

            r.Add(new Campo(++idx, 2, null, "LICENCIAMENTO", TipoCampoEnum.Grupo, false));
            // A null array and an empty array both reduce to length 0 through ?. and ??, so either
            // case shows the placeholder and omits the TOTAL row. Only SdtDetranCrlv is
            // null-guarded here; ExtratosDebitosDetalheLevelDetail itself must be non-null.
            if ((obj.ExtratosDebitosDetalheLevelDetail.SdtDetranCrlv?.Length ?? 0) == 0)
            {
                r.Add(new Campo(++idx, 2, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (var it in obj.ExtratosDebitosDetalheLevelDetail.SdtDetranCrlv)
                {
                    // Each item becomes three rows: its description, its due date as received (not
                    // reformatted), and its value.
                    r.Add(new Campo(++idx, 2, null, it.DescrConvenio.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    r.Add(new Campo(++idx, 2, "VENCIMENTO", it.DataVecto.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 2, "VALOR", it.ValorConvenio.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }
                // The total is taken from the extract rather than summed from the rows, and it
                // uses its own row type, distinct from the item rows.
                r.Add(new Campo(++idx, 2, "TOTAL", obj.ExtratosDebitosDetalheLevelDetail.Total.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
            }
            r.Add(new Campo(++idx, 3, null, "IPVA", TipoCampoEnum.Grupo, false));
            // IPVA repeats the placeholder, items and total pattern under section 3;
            // ExtratoIpvaLevelDetail must be non-null.
            if ((obj.ExtratoIpvaLevelDetail.SdtDetranCrlv?.Length ?? 0) == 0)
            {
                r.Add(new Campo(++idx, 3, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (var it in obj.ExtratoIpvaLevelDetail.SdtDetranCrlv)
                {
                    r.Add(new Campo(++idx, 3, null, it.DescrConvenio.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    r.Add(new Campo(++idx, 3, "VENCIMENTO", it.DataVecto.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 3, "VALOR", it.ValorConvenio.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }
                r.Add(new Campo(++idx, 3, "TOTAL", obj.ExtratoIpvaLevelDetail.Total.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
            }
            r.Add(new Campo(++idx, 4, null, "AUTUAÇÕES", TipoCampoEnum.Grupo, false));
            // Here the whole chain down to Autuacoes is null-guarded. A non-zero length proves
            // every link is non-null, so the loop and the TOTAL row below can dereference it
            // directly.
            if ((obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranListarDebitosVeiculoNew?.Autuacoes?.Length ?? 0) == 0)
            {
                r.Add(new Campo(++idx, 4, null, "NENHUMA AUTUAÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                // Each entry yields six rows: description, date, place, number, status and value.
                foreach (var it in obj.ExtratosInfracoesLevelDetail.Sdtveiculocompleto.SdtDetranListarDebitosVeiculoNew.Autuacoes)
                {
                    r.Add(new Campo(++idx, 4, null, it.DescrInfracao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    r.Add(new Campo(++idx, 4, "DATA AUTUAÇÃO", it.DataAutuacao.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 4, "LOCAL", it.LocalAutuacao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    r.Add(new Campo(++idx, 4, "NÚMERO", it.NumAutoInfracao.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 4, "SITUAÇÃO", it.DescrSituacaoAuto.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 4, "VALOR", it.Valor.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }
                r.Add(new Campo(++idx, 4, "TOTAL", obj.ExtratosInfracoesLevelDetail.Sdtveiculocompleto.SdtDetranListarDebitosVeiculoNew.TotalAUTUACOES.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));

            }
            r.Add(new Campo(++idx, 5, null, "MULTAS", TipoCampoEnum.Grupo, false));
            // MULTAS mirrors AUTUAÇÕES under section 5, with the same null-guard reasoning and its
            // total taken from TotalMULTAS.
            if ((obj.ExtratosInfracoesLevelDetail?.Sdtveiculocompleto?.SdtDetranListarDebitosVeiculoNew?.Multas?.Length ?? 0) == 0)
            {
                r.Add(new Campo(++idx, 5, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (var it in obj.ExtratosInfracoesLevelDetail.Sdtveiculocompleto.SdtDetranListarDebitosVeiculoNew.Multas)
                {
                    r.Add(new Campo(++idx, 5, null, it.DescrInfracao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    r.Add(new Campo(++idx, 5, "DATA AUTUAÇÃO", it.DataAutuacao.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 5, "LOCAL", it.LocalAutuacao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    r.Add(new Campo(++idx, 5, "NÚMERO", it.NumAutoInfracao.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 5, "SITUAÇÃO", it.DescrSituacaoAuto.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    r.Add(new Campo(++idx, 5, "VALOR", it.Valor.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                }
                r.Add(new Campo(++idx, 5, "TOTAL", obj.ExtratosInfracoesLevelDetail.Sdtveiculocompleto.SdtDetranListarDebitosVeiculoNew.TotalMULTAS.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
            }
            // All five section headers are always present, even when the four debt sections hold
            // only placeholders.
            return r;
        }
    }
}
