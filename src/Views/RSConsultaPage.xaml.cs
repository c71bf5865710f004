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

			var vm = new RSConsultaPageModel(Navigation, GetType().FullName);

			BindingContext = vm;

		     SetBackButton();
        }
	}
}
