/*
 * Code-behind for a Grid-derived XAML view whose layout is defined in its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.DataTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CampoLinhaUnicaPagaVencidaColorTemplate : Grid
	{
		public CampoLinhaUnicaPagaVencidaColorTemplate()
		{
			// Loads the XAML-declared children; without this call the Grid stays empty.
			InitializeComponent();
		}
	}
}
