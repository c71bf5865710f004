/*
 * Turns several vehicle query responses into one flat, ordered list of Campo display entries. The
 * entries fall into five numbered sections: vehicle data, IPVA, payments, autuações and multas.
 * The single static method reads the responses in a fixed order. A running counter shared by every
 * Add gives each entry a strictly increasing row index, so list order and row index always agree.
 * Section headers use Grupo, each payment year uses Grupelho and each charge inside a year uses
 * SubGrupo. The two detail flags decide whether autuações and multas appear as a count or as one
 * block per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.MG;
using static velreZo.CheckPlaca.App.Models.MG.RetornoConsultaPorRenavam;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    /// <summary>
    /// Stateless. Its only member builds and returns a new list on each call and keeps nothing
    /// between calls.
    /// </summary>
    public static class MG
    {
        /// <summary>
        /// consultaPorChassi, consultaPorImpedimentos, consultaPorRenavam, their objeto members and
        /// the pagamentos collection are dereferenced with no checks, so they must be non-null.
        /// proprietario is the only value here that may be blank. listaAutuacoes and listaMultas
        /// are read only when their detail flag is true and the matching ocorrencias collection in
        /// consultaPorChassi is non-empty.
        /// </summary>
        public static List<Campo> MontaResultado(
            RetornoConsultaPorRenavam consultaPorRenavam,
            string proprietario,
            RetornoConsultaMGAppPorChassi consultaPorChassi,
            RetornoMGAppImpedimentos consultaPorImpedimentos,
            bool detalharAutuacoes, int qtdeAutuacoes, List<RetornoMGAppAutuacoes> listaAutuacoes,
            bool detalharMultas, int qtdeMultas, List<RetornoMGAppMulta> listaMultas)
        {
            List<Campo> retorno = new List<Campo>();

            // The first header takes row 0 and every later entry pre-increments, so indices run 0,
            // 1, 2 with no gaps even when optional rows are skipped. For example, a blank
            // proprietario gives PLACA row 1 instead of row 2, and every later row shifts down by
            // one.
            int linha = 0;
            retorno.Add(new Campo(linha, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Grupo, false));
            if (!string.IsNullOrWhiteSpace(proprietario))
            {
                retorno.Add(new Campo(++linha, 1, $"PROPRIETÁRIO", proprietario, TipoCampoEnum.CampoLinhaDupla, true));
            }
            // Fields passed through ToUpper here and below must be non-null. renavam, chassi and
            // the dates are passed unchanged, and the numeric years go through ToString.
            retorno.Add(new Campo(++linha, 1, $"PLACA", consultaPorChassi.objeto.placa.ToUpper(), TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"PLACA ANTERIOR", consultaPorChassi.objeto.placa_anterior.ToUpper(), TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"RENAVAM", consultaPorChassi.objeto.renavam, TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"CHASSI", consultaPorChassi.objeto.chassi, TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"ANO FABRICAÇÃO", consultaPorChassi.objeto.ano_fabricacao.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"ANO MODELO", consultaPorChassi.objeto.ano_modelo.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"MARCA/MODELO", consultaPorChassi.objeto.marca_modelo.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            retorno.Add(new Campo(++linha, 1, $"COR", consultaPorChassi.objeto.cor.ToUpper(), TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"ESPÉCIE/TIPO", consultaPorChassi.objeto.especie_tipo.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            retorno.Add(new Campo(++linha, 1, $"MUNICÍPIO", consultaPorChassi.objeto.municipio.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            // A blank previous municipality is shown as "-", so the row is always present. The
            // same placeholder rule is used for the sale restriction below.
            retorno.Add(new Campo(++linha, 1, $"MUNICÍPIO ANTERIOR", string.IsNullOrWhiteSpace(consultaPorChassi.objeto.municipio_anterior) ? "-" : consultaPorChassi.objeto.municipio_anterior.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            // The last argument is true only when no second message exists, so it marks the final
            // row of the impedimentos run, and each continuation row repeats the test against the
            // next message. The checks are independent. If message 2 is blank but message 3 is
            // set, message 3 still gets a row, while this first row has already passed true.
            retorno.Add(new Campo(++linha, 1, $"IMPEDIMENTOS", consultaPorImpedimentos.objeto.msg_impedimento1, TipoCampoEnum.CampoLinhaDupla, string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_impedimento2)));
            if (!string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_impedimento2))
            {
                // Continuation rows have a null label, so they display as extra lines under the
                // IMPEDIMENTOS label instead of as new fields.
                retorno.Add(new Campo(++linha, 1, null, consultaPorImpedimentos.objeto.msg_impedimento2, TipoCampoEnum.CampoLinhaDupla, string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_impedimento3)));
            }
            if (!string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_impedimento3))
            {
                retorno.Add(new Campo(++linha, 1, null, consultaPorImpedimentos.objeto.msg_impedimento3, TipoCampoEnum.CampoLinhaDupla, string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_impedimento4)));
            }
            if (!string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_impedimento4))
            {
                retorno.Add(new Campo(++linha, 1, null, consultaPorImpedimentos.objeto.msg_impedimento4, TipoCampoEnum.CampoLinhaDupla, true));
            }
            // Restrições follow the same true-on-last-row pattern as impedimentos, but with only
            // two possible messages.
            retorno.Add(new Campo(++linha, 1, $"RESTRIÇÕES", consultaPorImpedimentos.objeto.msg_restricao1, TipoCampoEnum.CampoLinhaDupla, string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_restricao2)));
            if (!string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.msg_restricao2))
            {
                retorno.Add(new Campo(++linha, 1, null, consultaPorImpedimentos.objeto.msg_restricao2, TipoCampoEnum.CampoLinhaDupla, true));
            }
            retorno.Add(new Campo(++linha, 1, $"RESTRIÇÕES À VENDA", string.IsNullOrWhiteSpace(consultaPorImpedimentos.objeto.mensagem_restricao_venda) ? "-" : consultaPorImpedimentos.objeto.mensagem_restricao_venda.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            retorno.Add(new Campo(++linha, 1, $"DATA DO LICENCIAMENTO", consultaPorChassi.objeto.data_licenciamento, TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"SITUAÇÃO DO LICENCIAMENTO", consultaPorChassi.objeto.situacao_licenciamento.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
            // Both insurance values come from the renavam response, while the rest of this section
            // comes from the chassi and impedimentos responses.
            retorno.Add(new Campo(++linha, 1, $"SEGURO PAGO", consultaPorRenavam.seguroPago, TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"SEGURO ANTERIOR PAGO", consultaPorRenavam.seguroAnteriorPago, TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 1, $"OBSERVAÇÃO", consultaPorChassi.objeto.mensagem_multas.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));

            // IPVA gets its own section number 2, so each of its entries carries 2 instead of 1
            // even though the row counter keeps running.
            retorno.Add(new Campo(++linha, 2, null, "IPVA", TipoCampoEnum.Grupo, false));
            retorno.Add(new Campo(++linha, 2, $"ANO IPVA", consultaPorChassi.objeto.ano_ipva.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
            // The value string is passed unchanged, with no Q-suffix handling, unlike the payment
            // values further down.
            retorno.Add(new Campo(++linha, 2, $"VALOR", consultaPorChassi.objeto.valor_ipva, TipoCampoEnum.CampoLinhaUnica, true));
            retorno.Add(new Campo(++linha, 2, $"MENSAGEM", consultaPorChassi.objeto.mensagem_ipva, TipoCampoEnum.CampoLinhaDupla, true));

            // Each pagamento opens with a Grupelho titled by its exercicio, followed by its
            // situação. In this section every entry passes false as the last argument.
            retorno.Add(new Campo(++linha, 3, null, "PAGAMENTOS", TipoCampoEnum.Grupo, false));
            foreach (Pagamento pagamento in consultaPorRenavam.pagamentos)
            {
                retorno.Add(new Campo(++linha, 3, null, pagamento.exercicio, TipoCampoEnum.Grupelho, false));
                retorno.Add(new Campo(++linha, 3, $"SITUAÇÃO", pagamento.situacao.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                // The charge breakdown appears only when the upper-cased situação is neither
                // QUITADO nor INEXISTENTE. The comparison runs after ToUpper, so "quitado" in any
                // case also hides it.
                if (!new string[] { "QUITADO", "INEXISTENTE" }.Contains(pagamento.situacao.ToUpper()))
                {
                    retorno.Add(new Campo(++linha, 3, null, "TAXA DE LICENCIAMENTO", TipoCampoEnum.SubGrupo, false));
                    retorno.Add(new Campo(++linha, 3, $"DATA VENCIMENTO", pagamento.dataVencimentoTaxaLic, TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++linha, 3, $"SITUAÇÃO", pagamento.situacaoTaxaLic.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    // A value ending in "Q" is shown in the plain type with every Q removed, since
                    // Replace strips all occurrences and not only the trailing one. For example,
                    // "120,00Q" becomes "120,00". Any other value uses the red-negative type. The
                    // same rule repeats for each cota below.
                    if (pagamento.taxaLic.EndsWith("Q"))
                    {
                        retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.taxaLic.Replace("Q", ""), TipoCampoEnum.CampoLinhaUnica, false));
                    }
                    else
                    {
                        retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.taxaLic, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, false));
                    }

                    // A cota is listed only when its due date contains no "-", and a hyphen
                    // anywhere in the date hides the whole sub-block. The single cota and cotas 1
                    // to 3 are checked separately, so any subset of them may appear for one year.
                    if (pagamento.dataVencimentoParcelaUnica.Contains("-") == false)
                    {
                        retorno.Add(new Campo(++linha, 3, null, "IPVA - COTA ÚNICA", TipoCampoEnum.SubGrupo, false));
                        retorno.Add(new Campo(++linha, 3, $"DATA VENCIMENTO", pagamento.dataVencimentoParcelaUnica, TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 3, $"SITUAÇÃO", pagamento.situacaoParcelaUnica.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        if (pagamento.parcelaUnica.EndsWith("Q"))
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcelaUnica.Replace("Q", ""), TipoCampoEnum.CampoLinhaUnica, false));
                        }
                        else
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcelaUnica, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, false));
                        }
                    }

                    if (pagamento.dataVencimentoP1.Contains("-") == false)
                    {
                        retorno.Add(new Campo(++linha, 3, null, "IPVA - COTA 1", TipoCampoEnum.SubGrupo, false));
                        retorno.Add(new Campo(++linha, 3, $"DATA VENCIMENTO", pagamento.dataVencimentoP1, TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 3, $"SITUAÇÃO", pagamento.situacaoParcela1.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        if (pagamento.parcela1.EndsWith("Q"))
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcela1.Replace("Q", ""), TipoCampoEnum.CampoLinhaUnica, false));
                        }
                        else
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcela1, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, false));
                        }
                    }

                    if (pagamento.dataVencimentoP2.Contains("-") == false)
                    {
                        retorno.Add(new Campo(++linha, 3, null, "IPVA - COTA 2", TipoCampoEnum.SubGrupo, false));
                        retorno.Add(new Campo(++linha, 3, $"DATA VENCIMENTO", pagamento.dataVencimentoP2, TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 3, $"SITUAÇÃO", pagamento.situacaoParcela2.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        if (pagamento.parcela2.EndsWith("Q"))
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcela2.Replace("Q", ""), TipoCampoEnum.CampoLinhaUnica, false));
                        }
                        else
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcela2, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, false));
                        }
                    }

                    if (pagamento.dataVencimentoP3.Contains("-") == false)
                    {
                        retorno.Add(new Campo(++linha, 3, null, "IPVA - COTA 3", TipoCampoEnum.SubGrupo, false));
                        retorno.Add(new Campo(++linha, 3, $"DATA VENCIMENTO", pagamento.dataVencimentoP3, TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 3, $"SITUAÇÃO", pagamento.situacaoParcela3.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        if (pagamento.parcela3.EndsWith("Q"))
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcela3.Replace("Q", ""), TipoCampoEnum.CampoLinhaUnica, false));
                        }
                        else
                        {
                            retorno.Add(new Campo(++linha, 3, $"VALOR", pagamento.parcela3, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, false));
                        }
                    }
                }
            }

            // Whether the section is empty depends on the ocorrencias in consultaPorChassi, not on
            // listaAutuacoes. With occurrences present, detailing on and an empty list, only this
            // header is emitted.
            retorno.Add(new Campo(++linha, 4, null, "AUTUAÇÕES", TipoCampoEnum.Grupo, false));
            if (!consultaPorChassi.objeto.autuacoes_outros_orgaos.ocorrencias.Any())
            {
                retorno.Add(new Campo(++linha, 4, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, false));
            }
            else if (!detalharAutuacoes)
            {
                // The displayed count is the qtdeAutuacoes argument as given. Nothing here counts
                // the occurrences.
                retorno.Add(new Campo(++linha, 4, "QUANTIDADE", qtdeAutuacoes.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
            }
            else
            {
                // Each autuação emits nine rows, and only the final SITUAÇÃO row passes true,
                // matching the true-on-last-row pattern used above.
                foreach (RetornoMGAppAutuacoes autuacao in listaAutuacoes)
                {
                    retorno.Add(new Campo(++linha, 4, $"Nº AIT", autuacao.objeto.numero_serie_ait.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++linha, 4, $"Nº PROCESSAMENTO", autuacao.objeto.numero_processamento, TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++linha, 4, $"ÓRGÃO", autuacao.objeto.orgao_autuador.ToString(), TipoCampoEnum.CampoLinhaUnica, false));
                    // Date and hour are joined with a single space. A null part interpolates as an
                    // empty string, not as an error.
                    retorno.Add(new Campo(++linha, 4, $"DATA INFRAÇÃO", $"{autuacao.objeto.data} {autuacao.objeto.hora}", TipoCampoEnum.CampoLinhaUnica, false));
                    // The infraction description has no label and sits on a wide row directly
                    // after the date.
                    retorno.Add(new Campo(++linha, 4, null, autuacao.objeto.descricao_infracao.ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retorno.Add(new Campo(++linha, 4, $"LOCAL", autuacao.objeto.endereco.ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retorno.Add(new Campo(++linha, 4, $"MUNICÍPIO", autuacao.objeto.municipio.ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    retorno.Add(new Campo(++linha, 4, $"DATA INCLUSÃO INFRAÇÃO", autuacao.objeto.data_inclusao_infracao, TipoCampoEnum.CampoLinhaUnica, false));
                    retorno.Add(new Campo(++linha, 4, $"SITUAÇÃO", autuacao.objeto.descricao_situacao.ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
                }
            }

            retorno.Add(new Campo(++linha, 5, null, "MULTAS", TipoCampoEnum.Grupo, false));
            // Mirrors the autuações logic: the emptiness test reads the chassi response, and the
            // count comes from the qtdeMultas argument.
            if (!consultaPorChassi.objeto.multas_outros_orgaos.ocorrencias.Any())
            {
                retorno.Add(new Campo(++linha, 5, null, "NENHUM DÉBITO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla, false));
            }
            else if (!detalharMultas)
            {
                retorno.Add(new Campo(++linha, 5, "QUANTIDADE", qtdeMultas.ToString(), TipoCampoEnum.CampoLinhaUnica, true));
            }
            else
            {
                foreach (RetornoMGAppMulta multa in listaMultas)
                {
                    // Multas whose orgao_autuador is 0 are skipped entirely, so there can be fewer
                    // blocks than items in listaMultas. If every multa has 0, only the MULTAS
                    // header remains, without the NENHUM DÉBITO row.
                    if (multa.objeto.orgao_autuador != 0)
                    {
                        retorno.Add(new Campo(++linha, 5, $"Nº AIT", multa.objeto.numero_ait_renainf.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 5, $"ÓRGÃO", multa.objeto.orgao_autuador.ToString(), TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 5, $"DATA INFRAÇÃO", $"{multa.objeto.data} {multa.objeto.hora}", TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 5, null, multa.objeto.descricao_infracao.ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        retorno.Add(new Campo(++linha, 5, $"LOCAL", multa.objeto.endereco.ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        retorno.Add(new Campo(++linha, 5, $"MUNICÍPIO", multa.objeto.municipio.ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                        retorno.Add(new Campo(++linha, 5, $"DATA INCLUSÃO INFRAÇÃO", multa.objeto.data_inclusao_infracao, TipoCampoEnum.CampoLinhaUnica, false));
                        retorno.Add(new Campo(++linha, 5, $"SITUAÇÃO", multa.objeto.descricao_situacao.ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                        // The value uses the red-negative type only when the upper-cased situação
                        // is exactly "A PAGAR", and the plain type otherwise. This is the last row
                        // of each multa and the only one in the block to pass true.
                        retorno.Add(new Campo(++linha, 5, $"VALOR", multa.objeto.valor.ToUpper(), multa.objeto.descricao_situacao.ToUpper() == "A PAGAR" ? TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho : TipoCampoEnum.CampoLinhaUnica, true));
                    }
                }
            }

            // The caller receives entries in insertion order, which is also ascending row index.
            return retorno;
        }
    }
}
