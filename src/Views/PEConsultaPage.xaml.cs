/*
 * Binds the page to a PEConsultaPageModel and runs its ConsultarCommand with a null parameter
 * every time the page appears.
 */
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PEConsultaPage : CustomContentPage
    {
        public PEConsultaPage()
        {
            InitializeComponent();
            // OnAppearing casts BindingContext back to this type, so it must stay a
            // PEConsultaPageModel.
            BindingContext = new PEConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((PEConsultaPageModel)BindingContext).ConsultarCommand.Execute(null);
        }
    }
}
