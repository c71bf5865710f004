/*
 * Flattens a vehicle lookup result into an ordered list of Campo entries for display, in three
 * groups: vehicle summary (group 1), fines (group 2) and taxes (group 3). A single counter gives
 * each entry the next sequence number, so numbering follows the order of the Add calls. Each group
 * opens with a Grupo header entry. That header is followed by one block of entries per fine or
 * tax, or by a single placeholder line when the array is null or empty. Text values are trimmed
 * and upper-cased, and money uses the "C2" format of the current culture.
 */
using System;
using System.Collections.Generic;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class MA
    {
        /// <summary>
        /// Every string member read here must be non-null, since Trim or ToUpper is called on it
        /// directly; a null one throws and no list is returned.
        /// </summary>
        public static List<Campo> MontaResultado(Models.MA.DetranMA obj)
        {
            var campos = new List<Campo>();
            // Pre-incremented before each entry, so numbering starts at 1; the summary group takes
            // 1 to 11 and the MULTAS header gets 12.
            int seq = 0;

            campos.Add(new Campo(((++seq)), 1, null, "SOBRE O VEÍCULO", TipoCampoEnum.Grupo, false));
            campos.Add(new Campo(((++seq)), 1, "PROPRIETÁRIO", obj.Proprietario.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo((++seq), 1, "PLACA", obj.Placa.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo((++seq), 1, "RENAVAM", obj.Renavam.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo((++seq), 1, "COR", obj.Cor.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo((++seq), 1, "MARCA/MODELO", obj.Marca.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo((++seq), 1, "MUNICÍPIO", obj.Municipio.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo((++seq), 1, "RESTRIÇÕES", obj.Restricoes.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo((++seq), 1, "ROUBO/FURTO", obj.RouboFurto.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));
            campos.Add(new Campo((++seq), 1, "Nº DE MULTAS", obj.NumeroDeMultas.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
            // A null total falls back to the literal "0,00", which, unlike the "C2" output,
            // carries no currency symbol.
            campos.Add(new Campo((++seq), 1, "TOTAL DAS MULTAS", (obj.ValorTotalEmMultas?.ToString("C2")) ?? "0,00", TipoCampoEnum.CampoLinhaUnica, true));

            campos.Add(new Campo(((++seq)), 2, null, "MULTAS", TipoCampoEnum.Grupo, false));

            // A null array makes the lifted comparison false, so null and empty both reach the
            // placeholder.
            if (obj.Multas?.Length > 0) //Se houver multas
            {
                foreach (var multa in obj.Multas)
                {
                    // Each fine adds six entries, so with two fines they take 13 to 24 and the
                    // TRIBUTOS header gets 25.
                    campos.Add(new Campo(((++seq)), 2, null, multa.Infracao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(((++seq)), 2, "LOCAL", multa.Local.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(((++seq)), 2, "Nº AUTO", multa.Auto.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    // Only the date part is formatted; Hora is appended after a space as it
                    // stands.
                    campos.Add(new Campo(((++seq)), 2, "DATA DA INFRAÇÃO", multa.Data.Date.ToString("dd/MM/yyyy") + " " + multa.Hora, TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(((++seq)), 2, "SITUAÇÃO", multa.Situacao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(((++seq)), 2, "VALOR", multa.Valor.ToString("C2"), TipoCampoEnum.CampoLinhaUnica, true));
                }
            }
            else
            {
                campos.Add(new Campo(((++seq)), 2, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }

            campos.Add(new Campo(((++seq)), 3, null, "TRIBUTOS", TipoCampoEnum.Grupo, false));

            if (obj.Tributos?.Length > 0) //Se houver tributos
            {
                foreach (var tributo in obj.Tributos)
                {
                    campos.Add(new Campo(((++seq)), 3, null, tributo.DESC_TRIBUTO.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(((++seq)), 3, "EXERCÍCIO", tributo.EXERCICIO.ToString(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(((++seq)), 3, "SITUAÇÃO", tributo.SITUACAO.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(((++seq)), 3, "VENCIMENTO", tributo.DATA_VENCIMENTO.ToString("dd/MM/yyyy"), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(((++seq)), 3, "VALOR", tributo.VALOR_TRIBUTO.ToString("C2"), TipoCampoEnum.CampoLinhaUnica, true));
                }
            }
            else
            {
                campos.Add(new Campo(((++seq)), 3, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }

            return campos;
        }
    }
}
