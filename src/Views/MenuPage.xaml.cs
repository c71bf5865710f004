/*
 * Side menu page that shows the app version and, when an item is tapped, swaps the root page's
 * detail to the page for that item unless it is already shown, then closes the menu and clears the
 * selection. It expects Application.Current.MainPage to be a RootPage whose Detail is a
 * NavigationPage.
 */
using Plugin.Messaging;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
            BindingContext = new MenuPageModel();

            Versao.Text = $"v{VersionTracking.CurrentVersion}";
        }

        void Menu_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Compares full type names, so tapping the item for the current page skips navigation;
            // the casts throw if MainPage or Detail have other types.
            if (((NavigationPage)((RootPage)Application.Current.MainPage).Detail).CurrentPage.GetType().FullName != ((Models.MenuItem)e.Item).TargetType.FullName)
            {
                // Cases test substring matches on the full type name, and the first match wins; an
                // unmatched target leaves the detail unchanged but still closes the menu.
                switch (((Models.MenuItem)e.Item).TargetType.ToString())
                {
                    case var type when type.Contains(nameof(SinespConsultaPage)):
                        ((RootPage)Application.Current.MainPage).SetDetailSinespConsultaPage();
                        break;

                    case var type when type.Contains(nameof(FavoritosPage)):
                        ((RootPage)Application.Current.MainPage).SetDetailFavoritosPage();
                        break;

                    case var type when type.Contains(nameof(FaleConoscoPage)):
                        ((RootPage)Application.Current.MainPage).SetDetailFaleConoscoPage();
                        break;
                }
            }
            ((RootPage)Application.Current.MainPage).IsPresented = false;
            // Removes the selection highlight after each tap.
            MenuItemsListView.SelectedItem = null;
        }

        void OnLoginComplete(GoogleUser googleUser, string message)
        {
        }
    }
}
