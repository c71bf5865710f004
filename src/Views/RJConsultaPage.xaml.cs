/*
 * Shows a page whose button hands a store listing link to the platform launcher, and the
 * constructor builds the XAML layout before setting up the back button.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RJConsultaPage : CustomContentPage
    {
        public RJConsultaPage()
        {
            InitializeComponent();

            SetBackButton();
        }

        async void Button_Clicked(object sender, System.EventArgs e)
        {
            // The market scheme is handed to whichever installed app handles it, normally the
            // Android store app.
            await Launcher.OpenAsync(new Uri("market://details?id=velreZo.VeiculosRJ"));
        }
    }
}
