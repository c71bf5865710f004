/*
 * A page with a back button; clicking its button passes a market URI to the platform launcher.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PBConsultaPage : CustomContentPage
    {
        public PBConsultaPage()
        {
            InitializeComponent();
            SetBackButton();
        }


        async void Button_Clicked(object sender, EventArgs e)
        {
            // Awaited in an async void handler, so a launch failure is not caught here.
            await Launcher.OpenAsync(new Uri("market://details?id=velreZo.VeiculosPB"));
        }
    }
}
