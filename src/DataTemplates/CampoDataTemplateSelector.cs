/*
 * Chooses the DataTemplate for each Campo in a list by its Tipo, so one list can mix group
 * headers, sub-headers and field rows in several styles. The templates are assigned from outside
 * through the properties, and one left unset comes back as null. Any Tipo without its own case,
 * CampoLinhaUnica included, falls back to CampoLinhaUnicaTemplate.
 */
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.DataTemplates
{
    public class CampoDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GrupoTemplate { get; set; }
        public DataTemplate SubGrupoTemplate { get; set; }
        public DataTemplate GrupelhoTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaTemplate { get; set; }
        public DataTemplate CampoLinhaDuplaTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaComLembreteTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaSimVermelhoTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaValorNegativoVermelhoTemplate { get; set; }
        public DataTemplate CampoLinhaUnicaPagaVencidaColorTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast assumes every item bound to the list is a Campo; any other item type throws
            // InvalidCastException here.
            switch (((Campo)item).Tipo)
            {
                case TipoCampoEnum.Grupo: return GrupoTemplate;
                case TipoCampoEnum.SubGrupo: return SubGrupoTemplate;
                case TipoCampoEnum.Grupelho: return GrupelhoTemplate;
                case TipoCampoEnum.CampoLinhaDupla: return CampoLinhaDuplaTemplate;
                case TipoCampoEnum.CampoLinhaUnicaComLembrete: return CampoLinhaUnicaComLembreteTemplate;
                case TipoCampoEnum.CampoLinhaUnicaSimVermelho: return CampoLinhaUnicaSimVermelhoTemplate;
                case TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho: return CampoLinhaUnicaValorNegativoVermelhoTemplate;
                case TipoCampoEnum.CampoLinhaUnicaPagaVencidaColor: return CampoLinhaUnicaPagaVencidaColorTemplate;
                default: return CampoLinhaUnicaTemplate;
            }
        }
    }
}
