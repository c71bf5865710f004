/*
 * Code-behind for a StackLayout whose child views are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampoLinhaDuplaTemplate : StackLayout
    {
        public CampoLinhaDuplaTemplate()
        {
            // Creates the XAML-declared children, so named elements are null until this call
            // returns.
            InitializeComponent();
        }
    }
}
