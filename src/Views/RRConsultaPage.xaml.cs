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

            var vm = new RRConsultaPageModel(Navigation, GetType().FullName);
            BindingContext = vm;

            SetBackButton();
        }
    }
}
