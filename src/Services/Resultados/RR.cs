/*
 * Turns one DetranRR query result into a flat, ordered list of Campo display entries, split into
 * sections numbered 1 to 5: vehicle data, debt totals, debts per year, fines, and overdue fines.
 * One running counter is shared by every Add, so each entry's first argument is its position in
 * the list, counted from 1. Sections 1 and 2 always have a fixed shape. Sections 3 to 5 grow,
 * shrink or drop out depending on which source collections are present. No state outlives a call.
 */
using System.Collections.Generic;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class RR
    {
        /// <summary>
        /// Every object reached here must be non-null, and so must every string used. Each one is
        /// dereferenced, trimmed or upper-cased with no guard, except Exercicio, Multas and
        /// Vencidas, which are checked further down.
        /// </summary>
        public static List<Campo> MontaResultado(Models.RR.DetranRR obj)
        {
            var campos = new List<Campo>();

            // Pre-increment gives the first entry 1 and leaves no gaps whichever branches run.
            // Section 1 holds 13 entries, numbered 1 to 13. Section 2 holds 14 to 18. The section
            // 3 header is 19.
            var i = 0;

            // Group and sub-group rows pass a null label and carry their title in the value slot.
            // The second argument is the section number shared by every entry that follows it.
            campos.Add(new Campo(++i, 1, null, "SOBRE O VEÍCULO", TipoCampoEnum.Grupo, false));
            campos.Add(new Campo(++i, 1, "PLACA", obj.DadosVeiculo.Placa.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "RENAVAM", obj.DadosVeiculo.Renavam.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "CHASSI", obj.DadosVeiculo.Chassi.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "PROPRIETÁRIO", obj.DadosVeiculo.NomeProprietario.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++i, 1, "MUNICÍPIO", obj.DadosVeiculo.NomeMunicipio.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            campos.Add(new Campo(++i, 1, "MODELO", obj.DadosVeiculo.DescricaoMarcaModelo.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            // Each year is trimmed on its own before joining, so "2015 " and " 2016" become
            // "2015/2016" with no padding around the slash.
            campos.Add(new Campo(++i, 1, "ANO FABRICAÇÃO/MODELO", obj.DadosVeiculo.AnoFabricacao.Trim() + "/" + obj.DadosVeiculo.AnoModelo.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "COMBUSTÍVEL", obj.DadosVeiculo.DescricaoCombustivel.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "CATEGORIA", obj.DadosVeiculo.DescricaoCategoria.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 1, "COR", obj.DadosVeiculo.DescricaoCor.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            // The boolean is rendered as the text "SIM" or "NÃO", not copied as a value.
            campos.Add(new Campo(++i, 1, "FURTO/ROUBO", (obj.DadosVeiculo.RouboFurtoSN ? "SIM" : "NÃO"), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));
            campos.Add(new Campo(++i, 1, "SITUAÇÃO DO VEÍCULO", obj.DadosVeiculo.DescricaoSituacao.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));

            // These totals are copied as source strings. Nothing here adds them up or checks them
            // against the per-year figures in section 3.
            campos.Add(new Campo(++i, 2, null, "DEBITOS", TipoCampoEnum.Grupo, false));
            campos.Add(new Campo(++i, 2, "IPVA", obj.DebitosVeiculo.Debitos.DebitoVeiculoTotais.Ipva.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
            campos.Add(new Campo(++i, 2, "LICENCIAMENTO", obj.DebitosVeiculo.Debitos.DebitoVeiculoTotais.Licenciamento.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
            campos.Add(new Campo(++i, 2, "SEGURO OBRIGATÓRIO", obj.DebitosVeiculo.Debitos.DebitoVeiculoTotais.SeguroObrigatorio.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++i, 2, "TOTAL", obj.DebitosVeiculo.Debitos.DebitoVeiculoTotais.Total.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));

            campos.Add(new Campo(++i, 3, null, "DÉBITOS POR EXERCÍCIO", TipoCampoEnum.Grupo, false));
            // A null array and an empty array both produce one placeholder row, so section 3
            // always has at least one entry after its header.
            if (obj.DebitosVeiculo.Debitos.Exercicio == null || obj.DebitosVeiculo.Debitos.Exercicio.Length == 0)
            {
                campos.Add(new Campo(++i, 3, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                foreach (var record in obj.DebitosVeiculo.Debitos.Exercicio)
                {
                    // Each year opens a sub-group. Only the charges whose Possui flag is set get a
                    // row, but TOTAL is always added. Example: after the header at 19, a year with
                    // only IPVA set takes 20 for the year row, 21 for IPVA and 22 for TOTAL.
                    campos.Add(new Campo(++i, 3, null, record.Ano.ToUpper().Trim(), TipoCampoEnum.SubGrupo, false));

                    if (record.PossuiIpva)
                    {
                        // The flag gates this access, so Ipva only needs to be non-null when
                        // PossuiIpva is true. The same applies to Licenciamento and
                        // SeguroObrigatorio below.
                        campos.Add(new Campo(++i, 3, "IPVA", record.Ipva.ValorDevido.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    }
                    if (record.PossuiLicenciamento)
                    {
                        campos.Add(new Campo(++i, 3, "LICENCIAMENTO", record.Licenciamento.ValorDevido.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    }
                    if (record.PossuiSeguro)
                    {
                        campos.Add(new Campo(++i, 3, "SEGURO OBRIGATÓRIO", record.SeguroObrigatorio.ValorDevido.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    }
                    campos.Add(new Campo(++i, 3, "TOTAL", record.TotalDebitos.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, false));
                }
            }


            campos.Add(new Campo(++i, 4, null, "MULTAS", TipoCampoEnum.Grupo, false));
            // A null Multas produces a placeholder and also skips section 5, because the
            // overdue-fines block sits inside the else branch.
            if (obj.DebitosVeiculo.Multas == null)
            {
                campos.Add(new Campo(++i, 4, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            }
            else
            {
                // Five status sub-groups follow, each with a quantity and a value. The TOTAL
                // sub-group that comes after them is read from the source, not summed from these
                // five.
                campos.Add(new Campo(++i, 4, null, "NOTIFICAÇÕES", TipoCampoEnum.SubGrupo, false));
                campos.Add(new Campo(++i, 4, "QUANTIDADE", obj.DebitosVeiculo.Multas.QtdMultasNotificadas.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR", obj.DebitosVeiculo.Multas.ValorTotalNotificadas.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR COM DESCONTO", obj.DebitosVeiculo.Multas.ValorTotalNotificadasDesconto.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

                campos.Add(new Campo(++i, 4, null, "À VENCER", TipoCampoEnum.SubGrupo, false));
                campos.Add(new Campo(++i, 4, "QUANTIDADE", obj.DebitosVeiculo.Multas.QtdMultasNaoVencidas.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR", obj.DebitosVeiculo.Multas.ValorTotalNaoVencidas.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR COM DESCONTO", obj.DebitosVeiculo.Multas.ValorTotalNaoVencidasDesconto.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

                campos.Add(new Campo(++i, 4, null, "VENCIDAS", TipoCampoEnum.SubGrupo, false));
                campos.Add(new Campo(++i, 4, "QUANTIDADE", obj.DebitosVeiculo.Multas.QtdMultasVencidas.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR", obj.DebitosVeiculo.Multas.ValorTotalVencidas.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

                campos.Add(new Campo(++i, 4, null, "PARCELADAS", TipoCampoEnum.SubGrupo, false));
                campos.Add(new Campo(++i, 4, "QUANTIDADE", obj.DebitosVeiculo.Multas.QtdMultasParceladas.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR", obj.DebitosVeiculo.Multas.ValorTotalParceladas.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

                campos.Add(new Campo(++i, 4, null, "SUB JUDICE", TipoCampoEnum.SubGrupo, false));
                campos.Add(new Campo(++i, 4, "QUANTIDADE", obj.DebitosVeiculo.Multas.QtdMultasSobJudice.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR", obj.DebitosVeiculo.Multas.ValorTotalSobJudice.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

                campos.Add(new Campo(++i, 4, null, "TOTAL", TipoCampoEnum.SubGrupo, false));
                campos.Add(new Campo(++i, 4, "QUANTIDADE", obj.DebitosVeiculo.Multas.QtdTotal.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                campos.Add(new Campo(++i, 4, "VALOR", obj.DebitosVeiculo.Multas.ValorTotal.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));


                // Section 5 appears only when Vencidas is non-null. Its Vencida collection is then
                // enumerated directly, and each fine adds ten entries.
                if (obj.DebitosVeiculo.Multas.Vencidas != null)
                {
                    campos.Add(new Campo(++i, 5, null, "MULTAS VENCIDAS", TipoCampoEnum.Grupo, false));

                    foreach (var record in obj.DebitosVeiculo.Multas.Vencidas.Vencida)
                    {
                        // The infraction description has no label; its text fills the value slot
                        // as the heading for that fine's rows.
                        campos.Add(new Campo(++i, 5, null, record.DescInfracao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                        campos.Add(new Campo(++i, 5, "AUTO INFRAÇÃO", record.AutoInfracao.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        // Date and time are trimmed separately and joined with one space.
                        campos.Add(new Campo(++i, 5, "DATA AUTUAÇÃO", record.DataInfracao.Trim() + " " + record.HoraInfracao.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++i, 5, "LOCAL", record.Local.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                        campos.Add(new Campo(++i, 5, "MUNICÍPIO", record.MunicipioLocal.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                        campos.Add(new Campo(++i, 5, "OBSERVAÇÃO", record.Observacao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla, false));
                        campos.Add(new Campo(++i, 5, "GRAVIDADE", record.GrupoInfracao.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++i, 5, "PONTOS", record.PontosInfracao.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++i, 5, "VENCIMENTO", record.DataVencimento.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                        campos.Add(new Campo(++i, 5, "VALOR", record.Valor.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
                    }
                }
            }
            // Entries are returned in the order they were added, which matches their sequence
            // numbers. A new list is built on every call.
            return campos;
        }
    }
}
