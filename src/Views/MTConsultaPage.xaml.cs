/*
 * Builds the page from its markup, binds it to a new page model given its navigation and full type
 * name, then sets up the back button.
 */
using Xamarin.Forms;

using velreZo.CheckPlaca.App.ViewModels;

namespace velreZo.CheckPlaca.App.Views
{
    public partial class MTConsultaPage : CustomContentPage
    {
        public MTConsultaPage()
        {
            InitializeComponent();
            BindingContext = new MTConsultaPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }
    }
}
