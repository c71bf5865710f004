/*
 * Contract with a single method for closing the running application.
 */
namespace velreZo.CheckPlaca.App.Interfaces
{
    public interface ICloseApplication
    {
        void CloseApp();
    }
}
