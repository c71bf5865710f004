/*
 * Model of a JSON reply by RENAVAM: two insurance status strings and one Pagamento per exercise.
 * Every value is kept as raw text, so whoever reads it must parse the dates, the amounts and the
 * markers.
 */
using System.Collections.Generic;

namespace velreZo.CheckPlaca.App.Models.MG
{
    public class RetornoConsultaPorRenavam
    {
        public string seguroPago { get; set; }
        public string seguroAnteriorPago { get; set; }
        public List<Pagamento> pagamentos { get; set; }

        // Datas "-" = parcela inexistente; valores terminados em "Q" = quitados.
        public class Pagamento
        {
            /// <summary>
            /// Each charge appears as a date, situation and amount triple: the licensing fee, the
            /// single payment, then installments 1 to 3.
            /// </summary>
            public string exercicio { get; set; }
            public string situacao { get; set; }
            public string dataVencimentoTaxaLic { get; set; }
            public string situacaoTaxaLic { get; set; }
            public string taxaLic { get; set; }
            public string dataVencimentoParcelaUnica { get; set; }
            public string situacaoParcelaUnica { get; set; }
            public string parcelaUnica { get; set; }
            public string dataVencimentoP1 { get; set; }
            public string situacaoParcela1 { get; set; }
            public string parcela1 { get; set; }
            public string dataVencimentoP2 { get; set; }
            public string situacaoParcela2 { get; set; }
            public string parcela2 { get; set; }
            public string dataVencimentoP3 { get; set; }
            public string situacaoParcela3 { get; set; }
            public string parcela3 { get; set; }
        }
    }
}
