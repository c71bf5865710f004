/*
 * Code-behind for a Xamarin.Forms page that binds a CEConsultaPageModel and runs its captcha-image
 * command whenever the page appears.
 */
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CEConsultaPage : CustomContentPage
    {
        public CEConsultaPage()
        {
            InitializeComponent();
            BindingContext = new CEConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }

        /// <summary>
        /// The command runs here rather than in the constructor, so it repeats on every appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((CEConsultaPageModel)BindingContext).AtualizarCaptchaImageCommand.Execute(null);
        }
    }
}
