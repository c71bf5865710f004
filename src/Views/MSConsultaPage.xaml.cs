/*
 * Builds the page from compiled XAML, binds a view model that receives the page's navigation and
 * full type name, then sets up the back button.
 */
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MSConsultaPage : CustomContentPage
    {
        public MSConsultaPage()
        {
            InitializeComponent();
            BindingContext = new MSConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }
    }
}
