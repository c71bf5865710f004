/*
 * Builds the page from its compiled XAML, attaches a new page model, then sets up its back button.
 */
using velreZo.CheckPlaca.App.Controls;
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MGConsultaPage : CustomContentPage
    {
        public MGConsultaPage()
        {
            InitializeComponent();
            // The page model is given this page's Navigation and its full type name.
            BindingContext = new MGConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }
    }
}
