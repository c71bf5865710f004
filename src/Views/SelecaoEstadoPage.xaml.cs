/*
 * Lists states; tapping one saves its abbreviation into the stored query settings, then opens the
 * page type held by that item.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using velreZo.CheckPlaca.App.ViewModels;

namespace velreZo.CheckPlaca.App.Views
{
    public partial class SelecaoEstadoPage : CustomContentPage
    {
        public SelecaoEstadoPage()
        {
            InitializeComponent();
            BindingContext = new SelecaoEstadoPageModel(Navigation, GetType().FullName);
            SetBackButton();
        }

        void Estado_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var consultaSinesp = Helpers.Settings.ConsultaSinesp;
            consultaSinesp.Estado = (e.Item as Models.Estado).Sigla;
            Helpers.Settings.ConsultaSinesp = consultaSinesp;
            // TargetType must be a Page subclass with a public parameterless constructor, or
            // creation or the cast throws.
            Navigation.PushAsync((Page)Activator.CreateInstance((e.Item as Models.Estado).TargetType));
            // Clears the tapped row's selection highlight.
            EstadoListView.SelectedItem = null;
        }
    }
}
