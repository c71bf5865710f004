/*
 * Page that loads its compiled XAML layout, binds an RRConsultaPageModel as its data context, then
 * sets up its back button.
 */
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RRConsultaPage : CustomContentPage
    {
        public RRConsultaPage()
        {
            InitializeComponent();

            // The model is given this page's navigation service and its fully qualified type name.
            BindingContext = new RRConsultaPageModel(Navigation, GetType().FullName);

            SetBackButton();
        }
    }
}
