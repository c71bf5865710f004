/*
 * Sets up a Xamarin.Forms page from compiled XAML, then binds it to a view model built from the
 * page's navigation and full type name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using velreZo.CheckPlaca.App.ViewModels;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BAConsultaPage : CustomContentPage
    {
        public BAConsultaPage()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so the controls loaded from XAML already exist and
            // inherit this binding context.
            BindingContext = new BAConsultaPageModel(Navigation, GetType().FullName);

            SetBackButton();
        }
    }
}
