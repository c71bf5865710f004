/*
 * Base page that sets up the navigation back button per platform; DFConsultaPage calls
 * SetBackButton from its constructor.
 */
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.Views
{
    public class CustomContentPage : ContentPage
    {
        public void SetBackButton()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasBackButton(this, true);
                NavigationPage.SetBackButtonTitle(this, "VOLTAR");
            }
            else
            {
                // Non-iOS platforms hide the navigation bar's back button entirely.
                NavigationPage.SetHasBackButton(this, false);
            }
            
        }
    }
}
