/*
 * Binds a FavoritosPageModel to the page, passes taps to its delete command, and on list selection
 * stores the chosen Denatran record in Settings before the root page switches its detail view.
 */
using System;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlFilePath("Views\\FavoritosPage.xaml")]
    public partial class FavoritosPage : ContentPage
    {
        public FavoritosPage()
        {
            InitializeComponent();

            BindingContext = new FavoritosPageModel(Navigation, GetType().FullName);
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            ((FavoritosPageModel)BindingContext).ExcluiFavoritoCommand.Execute(((TappedEventArgs)e).Parameter);
        }

        private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns when the selection is empty, such as when it is cleared.
            if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
            {
                return;
            }

            // Only the first selected item is used, and it is stored before the detail page is
            // switched.
            Settings.ConsultaSinesp = (Denatran)e.CurrentSelection[0];

            ((RootPage)Application.Current.MainPage).SetDetailSinespConsultaPage(ShowPageEnum.Estado);
        }
    }
}
