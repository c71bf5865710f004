/*
 * Bundles the four PR responses for one vehicle: vehicle extract, debit detail, infractions and
 * IPVA extract, each filled separately.
 */
namespace velreZo.CheckPlaca.App.Models.PR
{
    public class DetranPR
    {
        public VeiculoExtratoLevelDetail VeiculoExtratoLevelDetail { get; set; }
        public ExtratosDebitosDetalheLevelDetail ExtratosDebitosDetalheLevelDetail { get; set; }
        public ExtratosInfracoesLevelDetail ExtratosInfracoesLevelDetail { get; set; }
        public ExtratoIpvaLevelDetail ExtratoIpvaLevelDetail { get; set; }
    }
}
