/*
 * Classifies fields: values 0–2 for grouping levels, 5–10 for field layouts, and DataConsulta
 * fixed at 99.
 */
namespace velreZo.CheckPlaca.App.Models
{
    public enum TipoCampoEnum
    {
        Grupo,
        SubGrupo,
        Grupelho,
        CampoLinhaUnica = 5,
        CampoLinhaDupla,
        CampoLinhaUnicaComLembrete,
        CampoLinhaUnicaSimVermelho,
        CampoLinhaUnicaValorNegativoVermelho,
        CampoLinhaUnicaPagaVencidaColor,

        DataConsulta = 99
    }
}
