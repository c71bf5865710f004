/*
 * Code-behind for a Grid whose layout comes from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace velreZo.CheckPlaca.App.DataTemplates
{
  public partial class CampoLinhaUnicaSimVermelhoTemplate : Grid
  {
    public CampoLinhaUnicaSimVermelhoTemplate()
    {
      // Builds the child views declared in the XAML.
      InitializeComponent();
    }
  }
}
