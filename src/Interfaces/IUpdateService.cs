/*
 * Contract for updating the app, given an untyped context object.
 */
namespace velreZo.CheckPlaca.App.Interfaces
{
    public interface IUpdateService
    {
        void UpdateApp(object context);
    }
}
