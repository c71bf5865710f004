/*
 * Code-behind for a Grid; InitializeComponent loads its children from the paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.DataTemplates
{
    public partial class GrupoTemplate : Grid
    {
        public GrupoTemplate()
        {
            InitializeComponent();
        }
    }
}
