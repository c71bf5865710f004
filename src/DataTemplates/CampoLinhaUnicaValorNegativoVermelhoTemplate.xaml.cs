/*
 * Code-behind for a Grid whose child layout comes from its paired XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.DataTemplates
{
    public partial class CampoLinhaUnicaValorNegativoVermelhoTemplate : Grid
    {
        public CampoLinhaUnicaValorNegativoVermelhoTemplate()
        {
            InitializeComponent();
        }
    }
}
