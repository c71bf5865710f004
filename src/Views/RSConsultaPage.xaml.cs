/*
 * Builds the page from its compiled XAML, binds it to a new RSConsultaPageModel given the page's
 * Navigation and full type name, then calls SetBackButton.
 */
using Veiculos.BA.Services;
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RSConsultaPage : CustomContentPage
	{
		public RSConsultaPage ()
		{
			InitializeComponent ();

			BindingContext = new RSConsultaPageModel(Navigation, GetType().FullName);

		     SetBackButton();
        }
	}
}
