/*
 * Flat vehicle record for an MT lookup: identification and status as strings, four restriction
 * texts and eight debt amounts. A debt amount that is never set stays 0, while a string that is
 * never set stays null.
 */
namespace velreZo.CheckPlaca.App.Models.MT
{
    public class Detran
    {
        public string Placa { get; set; }
        public string Renavam { get; set; }
        public string Chassi { get; set; }
        public string Marca { get; set; }
        public string AnoFabricacao { get; set; }
        public string AnoModelo { get; set; }
        public string NomeProprietario { get; set; }
        public string CidadeEmplacamento { get; set; }
        public string AnoLicenciamento { get; set; }
        public string RoboFurto { get; set; }
        public string Apreendido { get; set; }
        public string StatusVeiculo { get; set; }

        // null = "NADA CONSTA"
        public string RestricaoAdministrativa { get; set; }
        public string RestricaoFinanceira { get; set; }
        public string RestricaoJudicial { get; set; }
        public string RestricaoTributaria { get; set; }

        /// <summary>
        /// Unlike the text fields elsewhere, these amounts are decimal, so they can be added
        /// without parsing.
        /// </summary>
        public decimal ValorDebitosAutuacaoDetran { get; set; }
        public decimal ValorDebitosAutuacaoDnit { get; set; }
        public decimal ValorDebitosAutuacaoMunicipios { get; set; }
        public decimal ValorDebitosAutuacaoRenainf { get; set; }
        public decimal ValorDebitosAutuacaoSinfra { get; set; }
        public decimal ValorDebitosDpvat { get; set; }
        public decimal ValorDebitosLicenciamento { get; set; }
        public decimal ValorOutrosDebitos { get; set; }
    }
}
