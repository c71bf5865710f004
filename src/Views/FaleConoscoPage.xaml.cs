/*
 * Builds a compiled XAML page and binds it to a view model that receives the page's navigation
 * service and its full type name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using velreZo.CheckPlaca.App.ViewModels;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaleConoscoPage : ContentPage
    {
		public FaleConoscoPage()
        {
			InitializeComponent ();

            this.BindingContext = new FaleConoscoPageModel(Navigation, GetType().FullName);
        }
    }
}
