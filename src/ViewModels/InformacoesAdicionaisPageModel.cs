/*
 * Backs the additional-information page with the vehicle from the last Sinesp lookup stored in
 * Settings. The constructor copies that vehicle, the extra fields, and whether its plate is a
 * favorite. It then starts a background task that waits five seconds and shows an interstitial ad
 * on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Interfaces;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using System.ComponentModel;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class InformacoesAdicionaisPageModel : BasePageModel, INotifyPropertyChanged
    {
        public InformacoesAdicionaisPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {
            Denatran = Settings.ConsultaSinesp;
            // Campos has a private setter, so the page can only read the fields loaded here.
            Campos = Settings.InformacoesAdicionais.Campos;

            // The favorite flag is computed once at construction and is not re-read from Settings
            // later.
            Favorito = Settings.IsFavorito(Settings.ConsultaSinesp.Placa);

            var exibeAnuncioTask = new Task(async () =>
            {
                // The Task wraps an async lambda, so the constructor returns at once and the ad
                // appears about five seconds after the page model is created.
                await Task.Delay(5000);
                // The ad is shown through BeginInvokeOnMainThread because the delay has moved
                // execution off the UI thread.
                Device.BeginInvokeOnMainThread(() => { DependencyService.Get<IAdmobInterstitial>().Show("ADMOB_INTERSTITIAL_AD_UNIT_ID"); });
            });
            exibeAnuncioTask.Start();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private bool favorito;
        public bool Favorito { get => favorito; set { if (favorito == value) return; favorito = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Favorito))); } }
        /// <summary>
        /// Denatran has no change notification, so assigning it later does not update bindings.
        /// </summary>
        public Denatran Denatran { get; set; }
        private List<Campo> campos;
        public List<Campo> Campos { get => campos; private set { if (object.Equals(campos, value)) return; campos = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Campos))); } }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
