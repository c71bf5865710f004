/*
 * Holds the fixed list of states offered for selection. Each entry pairs a two-letter code and a
 * display name with the page type for that state's lookup.
 */
namespace velreZo.CheckPlaca.App.ViewModels
{
    using System.Collections.Generic;
    using Models;
    using Views;
    using Xamarin.Forms;

    public class SelecaoEstadoPageModel : BasePageModel
    {
        /// <summary>
        /// The list has 20 entries kept in the order written here. The private setter means the
        /// list can only be replaced inside this class. SE maps to SEConsultaPage and SP to
        /// SPConsultaPage, whose models read the record saved by SinespConsultaPageModel.
        /// </summary>
        public List<Estado> Estados { get; private set; } = new List<Estado>
        {
            new Estado("AM", "AMAZONAS", typeof(AMConsultaPage)),
            new Estado("BA", "BAHIA", typeof(BAConsultaPage)),
            new Estado("CE", "CEARÁ", typeof(CEConsultaPage)),
            new Estado("DF", "DISTRITO FEDERAL", typeof(DFConsultaPage)),
            new Estado("ES", "ESPÍRITO SANTO", typeof(ESConsultaPage)),
            new Estado("MA", "MARANHÃO", typeof(MAConsultaPage)),
            new Estado("MT", "MATO GROSSO", typeof(MTConsultaPage)),
            new Estado("MS", "MATO GROSSO DO SUL", typeof(MSConsultaPage)),
            new Estado("MG", "MINAS GERAIS", typeof(MGConsultaPage)),
            new Estado("PB", "PARAÍBA", typeof(PBConsultaPage)),
            new Estado("PR", "PARANÁ", typeof(PRConsultaPage)),
            new Estado("PE", "PERNAMBUCO", typeof(PEConsultaPage)),
            new Estado("PI", "PIAUÍ", typeof(PIConsultaPage)),
            new Estado("RJ", "RIO DE JANEIRO", typeof(RJConsultaPage)),
            new Estado("RN", "RIO GRANDE DO NORTE", typeof(RNConsultaPage)),
            new Estado("RS", "RIO GRANDE DO SUL", typeof(RSConsultaPage)),
            new Estado("RR", "RORAIMA", typeof(RRConsultaPage)),
            new Estado("SC", "SANTA CATARINA", typeof(SCConsultaPage1)),
            new Estado("SP", "SÃO PAULO", typeof(SPConsultaPage)),
            new Estado("SE", "SERGIPE", typeof(SEConsultaPage))
        };

        /// <summary>
        /// Navigation and the view name are passed straight to the base class, and no further setup
        /// is done.
        /// </summary>
        public SelecaoEstadoPageModel(INavigation navigation, string viewFullName)
            : base(navigation, viewFullName)
        {
        }
    }
}
