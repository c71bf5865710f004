/*
 * Page whose constructor loads its XAML layout, binds a DFConsultaPageModel, then applies the
 * inherited platform-specific back-button setting.
 */
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DFConsultaPage : CustomContentPage
    {
        public DFConsultaPage()
        {
            InitializeComponent();

            // The model receives this page's Navigation service and the page's full type name.
            BindingContext = new DFConsultaPageModel(Navigation, this.GetType().FullName);

            SetBackButton();

            
        }
    }
}
