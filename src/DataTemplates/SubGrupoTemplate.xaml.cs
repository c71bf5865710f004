/*
 * Code-behind for a compiled XAML grid template; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.DataTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubGrupoTemplate : Grid
	{
		public SubGrupoTemplate()
		{
			InitializeComponent ();
        }
	}
}
