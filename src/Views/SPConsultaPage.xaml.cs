/*
 * Creates the SP lookup page with a new SPConsultaPageModel as its binding context.
 */
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SPConsultaPage : CustomContentPage
    {
        public SPConsultaPage()
        {
            InitializeComponent();
            // GetType().FullName gives the runtime type's full name,
            // velreZo.CheckPlaca.App.Views.SPConsultaPage here.
            BindingContext = new SPConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }
    }
}
