/*
 * Declares a bare Xamarin.Forms view with only an empty constructor.
 */
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.Controls
{
    public class AdControlView : View
    {
        public AdControlView()
        {
        }
    }
}
