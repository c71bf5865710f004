/*
 * First step of a two-page query flow, where the user edits the Renavam. A valid submit writes it
 * into the Denatran object, saves that object back to Settings.ConsultaSinesp, then queues
 * navigation to SCConsultaPage2. Busy brackets the work, and the constructor seeds Renavam from
 * the stored Denatran so an earlier value reappears.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Views;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class SCConsultaPageModel1 : BasePageModel, INotifyPropertyChanged
    {
        private string renavam;
        public string Renavam
        {
            get => renavam;
            set
            {
                if (string.Equals(renavam, value, StringComparison.Ordinal))
                    return;
    
                renavam = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Renavam)));
            }
        }
        public Denatran Denatran { get; set; }
        public SCConsultaPageModel1(
            INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {
            Denatran = Settings.ConsultaSinesp;
            Renavam = Denatran.Renavam;
        }

        public Command ConsultarCommand => new Command(async () => await ConsultarAsync());


        async Task ConsultarAsync()
        {
            // Invalid input returns before Busy is touched, so the indicator never shows.
            if (await IsFormValid() == false)
                return;

            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Busy.IsBusy = true;
                });

                await Task.Delay(500);

                // Renavam must be copied into Denatran before it is saved, otherwise the stored
                // object keeps the old value.
                Denatran.Renavam = Renavam;

                Settings.ConsultaSinesp = Denatran;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // This push is only queued, so the finally below may reset Busy before the
                    // page actually appears.
                    await Navigation.PushAsync(new SCConsultaPage2());
                });
            }
            finally
            {
                // Runs on success or exception, so Busy is cleared on every path past validation.
                Busy.IsBusy = false;
            }

        }

        async Task<bool> IsFormValid()
        {
            if (await Validacoes.ValidarRenavamAsync(Renavam) == false)
                return false;

            return true;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

    }
}
