/*
 * Maps an already parsed Models.MT.Detran object into display fields in two sections, vehicle data
 * and debts, with no HTML parsing. The fields are numbered by a running counter as in the other
 * result builders. Text values are trimmed and mostly uppercased. Money values are formatted as
 * currency, and the debt section ends with a total computed here from the eight debt amounts.
 */
using System;
using System.Collections.Generic;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class MT
    {
        /// <summary>
        /// Every string property read with a direct Trim or ToUpper must be non-null, or a
        /// NullReferenceException is thrown. Only the four restriction properties may be null.
        /// </summary>
        public static List<Campo> MontaResultado(Models.MT.Detran detran)
        {
            var retorno = new List<Campo>();
            var ordem = 0;

            retorno.Add(new Campo(++ordem, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Grupo, false));
            retorno.Add(new Campo(++ordem, 1, "PLACA", detran.Placa.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "RENAVAM", detran.Renavam.Trim(), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "CHASSI", detran.Chassi.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "MARCA/MODELO", detran.Marca.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla));
            // The two year properties are trimmed separately and joined with a slash into one
            // field.
            retorno.Add(new Campo(++ordem, 1, "ANO FABRICAÇÃO/MODELO", detran.AnoFabricacao.Trim() + "/" + detran.AnoModelo.Trim(), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "PROPRIETÁRIO", detran.NomeProprietario.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "MUNICÍPIO", detran.CidadeEmplacamento.ToUpper().Trim(), TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "ANO LICENCIAMENTO", detran.AnoLicenciamento.Trim(), TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "ROUBO/FURTO", detran.RoboFurto.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho));
            retorno.Add(new Campo(++ordem, 1, "APREENDIDO", detran.Apreendido.ToUpper().Trim(), TipoCampoEnum.CampoLinhaUnica));
            // With ?. the whole chain yields null when the property is null, and ?? then
            // substitutes "NADA CONSTA". The same pattern applies to the next three restrictions.
            retorno.Add(new Campo(++ordem, 1, "RESTRIÇÃO ADMINISTRATIVA", detran.RestricaoAdministrativa?.ToUpper().Trim() ?? "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "RESTRIÇÃO FINANCEIRA", detran.RestricaoFinanceira?.ToUpper().Trim() ?? "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "RESTRIÇÃO JUDICIAL", detran.RestricaoJudicial?.ToUpper().Trim() ?? "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "RESTRIÇÃO TRIBUTÁRIA", detran.RestricaoTributaria?.ToUpper().Trim() ?? "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "SITUAÇÃO", detran.StatusVeiculo.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica));

            retorno.Add(new Campo(++ordem, 2, null, "DÉBITOS", TipoCampoEnum.Grupo, false));
            // "C2" formats with the current thread culture, so the symbol and separators vary.
            // Under pt-BR, 1234.5 becomes "R$ 1.234,50".
            retorno.Add(new Campo(++ordem, 2, "AUTUAÇÕES DETRAN", detran.ValorDebitosAutuacaoDetran.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "AUTUAÇÕES DNIT", detran.ValorDebitosAutuacaoDnit.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "AUTUAÇÕES MUNICÍPIOS", detran.ValorDebitosAutuacaoMunicipios.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "AUTUAÇÕES RENAINF", detran.ValorDebitosAutuacaoRenainf.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "AUTUAÇÕES SINFRA", detran.ValorDebitosAutuacaoSinfra.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "DPVAT", detran.ValorDebitosDpvat.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "LICENCIAMENTO", detran.ValorDebitosLicenciamento.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "OUTROS DÉBITOS", detran.ValorOutrosDebitos.ToString("C2"), TipoCampoEnum.CampoLinhaUnica));
            // The total is the sum of the eight amounts listed above, so adding a debt line means
            // adding it here too. For example, 100 plus 50 shows as 150 in currency. This is the
            // only field of this type, which sets negative values apart.
            retorno.Add(new Campo(++ordem, 2, "TOTAL", (detran.ValorDebitosAutuacaoDetran + detran.ValorDebitosAutuacaoDnit + detran.ValorDebitosAutuacaoMunicipios + detran.ValorDebitosAutuacaoRenainf + detran.ValorDebitosAutuacaoSinfra + detran.ValorDebitosDpvat + detran.ValorDebitosLicenciamento + detran.ValorOutrosDebitos).ToString("C2"), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));

            return retorno;
        }
    }
}
