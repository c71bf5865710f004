/*
 * Gives the page a view model built from its Navigation and full type name, calls SetBackButton,
 * and reloads the captcha image whenever the page appears.
 */
using Xamarin.Forms;

using velreZo.CheckPlaca.App.ViewModels;

namespace velreZo.CheckPlaca.App.Views
{
    public partial class SEConsultaPage : CustomContentPage
    {
        public SEConsultaPage()
        {
            InitializeComponent();
            BindingContext = new SEConsultaPageModel(Navigation, GetType().FullName);

            SetBackButton();
        }

        protected override void OnAppearing()
        {
            // The cast relies on BindingContext still holding the SEConsultaPageModel set in the
            // constructor.
            base.OnAppearing();
            ((SEConsultaPageModel)BindingContext).AtualizarCaptchaImageCommand.Execute(null);
        }
    }
}
