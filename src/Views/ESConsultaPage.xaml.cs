using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESConsultaPage : CustomContentPage
    {
        public ESConsultaPage()
        {
            InitializeComponent();
            SetBackButton();
        }

        async void Button_Clicked(object sender, System.EventArgs e)
        {
            // The market scheme is handled by the device's app store rather than a web browser.
            await Launcher.OpenAsync(new Uri("market://details?id=velreZo.VeiculosES"));
        }
    }
}
