/*
 * Loads the page's compiled XAML, binds it to a new MAConsultaPageModel built from the page's
 * Navigation and full type name, then sets the back button.
 */
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MAConsultaPage : CustomContentPage
	{
		public MAConsultaPage()
		{
			InitializeComponent();

			BindingContext = new MAConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }
	}
}
