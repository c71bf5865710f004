/*
 * Code-behind for a Grid whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace velreZo.CheckPlaca.App.DataTemplates
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CampoLinhaUnicaTemplate : Grid
  {
    public CampoLinhaUnicaTemplate()
    {
      // Creates the XAML-declared child views within this Grid.
      InitializeComponent();
    }
  }
}
