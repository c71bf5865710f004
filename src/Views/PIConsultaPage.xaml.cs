/*
 * Xamarin.Forms page that creates its own view model from its navigation and full type name, adds
 * a back button, and has the view model refresh the captcha image whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using velreZo.CheckPlaca.App.Controls;
using velreZo.CheckPlaca.App.ViewModels;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PIConsultaPage : CustomContentPage
    {
        public PIConsultaPage()
        {
            InitializeComponent();            
            BindingContext = new PIConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }


        /// <summary>
        /// Runs on every appearance, so the captcha is fetched again when returning to this page;
        /// the cast assumes BindingContext is still the view model set in the constructor.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();            
            ((PIConsultaPageModel)BindingContext).AtualizarCaptchaImageCommand.Execute(null);
        }
    }
}
