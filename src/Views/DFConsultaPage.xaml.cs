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

            var viewModel = new DFConsultaPageModel(Navigation, this.GetType().FullName);
            BindingContext = viewModel;

            SetBackButton();

            
        }
    }
}
