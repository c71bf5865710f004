/*
 * Builds a flat, ordered list of Campo display fields from a DetranRS query result, grouped into
 * sections that each start with a Grupo header. One counter, cont, gives every field a running
 * sequence number across all sections, and the second argument tags each field with its section
 * number (1, 2, 3, 4, 5, 8, 9). The auto de lançamento and overdue-fines sections are added only
 * when their source data exists, so later sequence numbers shift with the input. Most text is
 * trimmed and uppercased, and dates and amounts are reformatted as strings for display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.RS;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
	public static class RS
	{
		/// <summary>
		/// Only AlDat and ListaAuto are null-checked; Veiculo, Licenciamento, Historico,
		/// AutoInfracao and the string properties read here are dereferenced directly, so a null
		/// among them throws.
		/// </summary>
		public static List<Campo> MontaResultado(DetranRS obj)
		{
			var lista = new List<Campo>();
			// Pre-incremented at each use, so the first field gets 1 and each later field is one
			// higher than the one before.
			var cont = 0;

			lista.Add(new Campo(++cont, 1, default, "INFORMAÇÕES DO VEÍCULO", TipoCampoEnum.Grupo, false));
			lista.Add(new Campo(++cont, 1, "PLACA", obj.Veiculo.Placa.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
			lista.Add(new Campo(++cont, 1, "RENAVAM", obj.Veiculo.Ren.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
			lista.Add(new Campo(++cont, 1, "ANO FABRICAÇÃO/MODELO", $"{obj.Veiculo.AnoFab}/{obj.Veiculo.AnoMod}", TipoCampoEnum.CampoLinhaUnica, true));
			lista.Add(new Campo(++cont, 1, "MARCA/MODELO", obj.Veiculo.Marca.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
			lista.Add(new Campo(++cont, 1, "MUNICÍPIO", obj.Veiculo.MunEmplac.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));

			// Blank messages are dropped before counting, so a list holding only whitespace still
			// falls through to the placeholder text.
			var mensagens = obj.Licenciamento.MensagensVeiculo.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim().ToUpper()).ToArray();
			if (mensagens.Any())
			{
				// Two newlines put a blank line between consecutive messages.
				lista.Add(new Campo(++cont, 1, "OBSERVAÇÃO", string.Join(Environment.NewLine + Environment.NewLine, mensagens), TipoCampoEnum.CampoLinhaDupla, true));
			}
			else
			{
				lista.Add(new Campo(++cont, 1, "OBSERVAÇÃO", $"NENHUMA OBSERVAÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
			}

			//ULTIMO LICENCIAMENTO
			lista.Add(new Campo(++cont, 2, default, "ÚLTIMO LICENCIAMENTO", TipoCampoEnum.Grupo, false));
			lista.Add(new Campo(++cont, 2, "EXERCÍCIO", obj.Licenciamento.ExercicioUltLic.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
			// The integer is turned into text and parsed as exactly eight yyyyMMdd digits, then
			// re-emitted as dd/MM/yyyy; any value that is not eight valid date digits throws
			// FormatException.
			lista.Add(new Campo(++cont, 2, "REALIZADO EM", DateTime.ParseExact(obj.Licenciamento.DataUltLic.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy"), TipoCampoEnum.CampoLinhaUnica, true));
			lista.Add(new Campo(++cont, 2, "VALIDADE", DateTime.ParseExact(obj.Licenciamento.ValidadeUltLic.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy"), TipoCampoEnum.CampoLinhaUnica, true));

			//AUTO DE LANÇAMENTO
			if (obj.AlDat != null)
			{
				lista.Add(new Campo(++cont, 3, default, "AUTO DE LANÇAMENTO", TipoCampoEnum.Grupo, false));
				// "C2" formats with the current culture's currency symbol and two decimals.
				lista.Add(new Campo(++cont, 3, "VALOR TOTAL P/ QUITAÇÃO", obj.AlDat.VlrTotalQuitacao.ToString("C2"), TipoCampoEnum.CampoLinhaUnica, true));
				lista.Add(new Campo(++cont, 3, "VALOR DA PARCELA", obj.AlDat.VlrTotalParcela.ToString("C2"), TipoCampoEnum.CampoLinhaUnica, true));
			}

			//IPVA
			lista.Add(new Campo(++cont, 4, default, "IPVA", TipoCampoEnum.Grupo, false));
			foreach (var item in obj.Historico.Exercicios)
			{
				lista.Add(new Campo(++cont, 4, default, item.Exerc.ToString(), TipoCampoEnum.SubGrupo, false));

				// A year with no due date gets only its situation line, while a dated year gets
				// rate, due date, amount and situation.
				if (!item.DtVencto.HasValue)
				{
					lista.Add(new Campo(++cont, 4, "SITUAÇÃO", item.Sit.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
				}
				else
				{
					lista.Add(new Campo(++cont, 4, "ALÍQUOTA", item.Aliq.ToString() + "%", TipoCampoEnum.CampoLinhaUnica, false));
					lista.Add(new Campo(++cont, 4, "VENCIMENTO", item.DtVencto.Value.ToString("dd/MM/yyyy"), TipoCampoEnum.CampoLinhaUnica, false));
					// Assumes VlrOrigIpva has a value whenever DtVencto does; otherwise reading
					// Value throws InvalidOperationException.
					lista.Add(new Campo(++cont, 4, "VALOR", item.VlrOrigIpva.Value.ToString("C2"), TipoCampoEnum.CampoLinhaUnica, false));
					lista.Add(new Campo(++cont, 4, "SITUAÇÃO", item.Sit.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
				}
			}

			//DPVAT
			lista.Add(new Campo(++cont, 5, default, "SEGURO DPVAT", TipoCampoEnum.Grupo, false));
			foreach (var item in obj.Licenciamento.Dpvats)
			{
				// Unlike the IPVA year rows, each DPVAT subgroup row carries an "EXERCÍCIO" label.
				lista.Add(new Campo(++cont, 5, "EXERCÍCIO", item.Exercicio.ToString(), TipoCampoEnum.SubGrupo, false));
				lista.Add(new Campo(++cont, 5, "SITUAÇÃO", item.Mensagem.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
				lista.Add(new Campo(++cont, 5, "VALOR", item.Valor.ToString("C2"), TipoCampoEnum.CampoLinhaUnica, true));
			}

			//MULTAS
			if (obj.AutoInfracao.ListaAuto != null)
			{
				// The header is added only when at least one fine has Situacao exactly "Vencida",
				// which is a case-sensitive match; fines in any other situation are never listed.
				if (obj.AutoInfracao.ListaAuto.Lista.Any(x => x.Situacao == "Vencida"))
				{
					lista.Add(new Campo(++cont, 8, default, "MULTAS VENCIDAS", TipoCampoEnum.Grupo, false));
					var listaMultasVencidas = obj.AutoInfracao.ListaAuto.Lista.Where(x => x.Situacao == "Vencida");
					foreach (var item in listaMultasVencidas)
					{
						lista.Add(new Campo(++cont, 8, default, item.DescrInfr.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
						lista.Add(new Campo(++cont, 8, "LOCAL", item.Local.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
						lista.Add(new Campo(++cont, 8, "ÓRGÃO", item.OrgaoFiscaliz.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
						lista.Add(new Campo(++cont, 8, "DATA", item.Data + " - " + item.Hora, TipoCampoEnum.CampoLinhaUnica, false));
						lista.Add(new Campo(++cont, 8, "SÉRIE", item.Serie.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
						lista.Add(new Campo(++cont, 8, "INFRAÇÃO", item.CodInfr.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
						// Valor is already text, so it is passed through as is rather than
						// currency-formatted.
						lista.Add(new Campo(++cont, 8, "VALOR", item.Valor.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
					}
				}
			}

			//CRLV
			lista.Add(new Campo(++cont, 9, default, "EXPEDIÇÃO CRLV (LICENCIAMENTO)", TipoCampoEnum.Grupo, false));
			// Takes the first d/m/yyyy-shaped date found in MensagemExercicio; when nothing
			// matches, the named group's Value is an empty string, and the field is still added.
			lista.Add(new Campo(++cont, 9, "DATA LIMITE P/ PAGTO", Regex.Match(obj.Licenciamento.MensagemExercicio, "(?<data>\\d{1,2}/\\d{1,2}/\\d{4})", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["data"].Value, TipoCampoEnum.CampoLinhaUnica, true));
			lista.Add(new Campo(++cont, 9, "VALOR", obj.Licenciamento.Taxa.ToString("C2"), TipoCampoEnum.CampoLinhaUnica, true));
			// Shows the same ValidadeUltLic date as the VALIDADE field in section 2, parsed the
			// same way.
			lista.Add(new Campo(++cont, 9, "VALIDO ATÉ", DateTime.ParseExact(obj.Licenciamento.ValidadeUltLic.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy"), TipoCampoEnum.CampoLinhaUnica, true));

			return lista;
		}
	}
}
