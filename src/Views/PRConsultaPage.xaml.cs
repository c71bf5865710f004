/*
 * Builds the page, binds a view model with its navigation, then sets the back button.
 */
using Xamarin.Forms;
using velreZo.CheckPlaca.App.Services;

namespace velreZo.CheckPlaca.App.Views
{
	public partial class PRConsultaPage : CustomContentPage
	{
		public PRConsultaPage ()
		{
			// Creates the XAML-declared controls first, so the binding context set next reaches
			// them.
			InitializeComponent ();
            BindingContext = new ViewModels.PRConsultaPageModel(Navigation, this.GetType().FullName);

            this.SetBackButton();
        }
    }
}
