/*
 * Shows the plate-lookup page; when opened in Estado mode, it restores the last saved plate into
 * its view model and goes straight on to a saved target page.
 */
using System;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SinespConsultaPage : ContentPage
    {
        private ShowPageEnum showPage;

        public SinespConsultaPage() : this(ShowPageEnum.SinespConsulta)
        {
        }

        public SinespConsultaPage(ShowPageEnum showPage)
        {
            InitializeComponent();
            BindingContext = new SinespConsultaPageModel(Navigation, GetType().FullName);
            this.showPage = showPage;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (showPage != ShowPageEnum.Estado)
                return;

            // The mode is reset before pushing, so that coming back to this page, which fires
            // OnAppearing again, does not push the target a second time.
            showPage = ShowPageEnum.SinespConsulta;

            var consultaSinesp = Settings.ConsultaSinesp;
            var sinespConsulta = ((SinespConsultaPageModel)BindingContext).SinespConsulta;
            sinespConsulta.PlacaLetras = consultaSinesp.PlacaLetras;
            sinespConsulta.PlacaNumeros = consultaSinesp.PlacaNumeros;

            // TargetType must be a name that Type.GetType resolves, for a type with a public
            // parameterless constructor; otherwise this line throws.
            Navigation.PushAsync((Page)Activator.CreateInstance(Type.GetType(consultaSinesp.TargetType)));
        }
    }
}
