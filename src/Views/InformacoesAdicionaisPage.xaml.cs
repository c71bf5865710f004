/*
 * Page that binds a page model, sends the hardware back button to the root of the RootPage detail
 * stack, and adds or removes the lookup held in Settings.ConsultaSinesp from favourites as a
 * switch toggles.
 */
using Xamarin.Forms;
using velreZo.CheckPlaca.App.Helpers;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformacoesAdicionaisPage : CustomContentPage
    {
        public InformacoesAdicionaisPage()
        {
            InitializeComponent();

            BindingContext = new ViewModels.InformacoesAdicionaisPageModel(Navigation, GetType().FullName);

            SetBackButton();
        }

        protected override bool OnBackButtonPressed()
        {
            // The cast throws InvalidCastException if MainPage is not a RootPage.
            var rootPage = (RootPage)Application.Current.MainPage;

            // The pop is not awaited, and returning true marks the press handled, so the default
            // single-page pop does not also run.
            rootPage.Detail.Navigation.PopToRootAsync();

            return true;
        }

        void Favorito_Toggled(object sender, ToggledEventArgs e)
        {
            if (e.Value)
                Settings.AddFavorito(Settings.ConsultaSinesp);
            else
                Settings.DeleteFavorito(Settings.ConsultaSinesp.Placa);
        }
    }
}
