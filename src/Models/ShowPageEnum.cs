/*
 * Enumerates three page identifiers: SinespConsulta, SinespResultado and Estado.
 */
namespace velreZo.CheckPlaca.App.Models
{
    public enum ShowPageEnum
    {
        SinespConsulta,
        SinespResultado,
        Estado
    }
}
