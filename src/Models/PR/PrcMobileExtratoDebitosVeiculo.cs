/*
 * Request and reply pair for the debit extract procedure. The In type carries the service code and
 * RENAVAM; the Out type says whether the vehicle was found, with a message.
 */
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.PR
{
    // POST rest/prcMobile_ExtratoDebitosVeiculo?fmt=json
    public class PrcMobileExtratoDebitosVeiculoIn
    {
        public string CHKServico { get; set; }
        public string InRenavam { get; set; }
    }

    public class PrcMobileExtratoDebitosVeiculoOut
    {
        public bool OutAchou { get; set; }
        public string OutMensagem { get; set; }

        public static PrcMobileExtratoDebitosVeiculoOut FromJson(string json) => JsonConvert.DeserializeObject<PrcMobileExtratoDebitosVeiculoOut>(json);
    }
}
