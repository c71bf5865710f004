/*
 * Code-behind that loads the page's XAML, binds it to an RNConsultaPageModel built from its
 * navigation and full type name, then sets up a back button.
 */
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RNConsultaPage : CustomContentPage
    {
        public RNConsultaPage()
        {
            InitializeComponent();
            BindingContext = new RNConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }
    }
}
