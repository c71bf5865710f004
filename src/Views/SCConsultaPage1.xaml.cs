/*
 * Builds a compiled-XAML page, binds it to a view model that gets the page's navigation and type
 * name, then calls SetBackButton.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCConsultaPage1 : CustomContentPage
    {
        public SCConsultaPage1()
        {
            InitializeComponent();

            // Set after InitializeComponent so the XAML-created elements inherit this binding
            // context.
            BindingContext = new ViewModels.SCConsultaPageModel1(this.Navigation, this.GetType().FullName);
            SetBackButton();
        }
    }
}
