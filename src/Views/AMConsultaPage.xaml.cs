/*
 * A page with a back button whose button opens the app store listing for a vehicle app through a
 * market URI.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.Views
{
    public partial class AMConsultaPage : CustomContentPage
    {
        public AMConsultaPage()
        {
            InitializeComponent();
            SetBackButton();
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            await Launcher.OpenAsync(new Uri("market://details?id=velreZo.VeiculosAM"));
        }
    }
}
