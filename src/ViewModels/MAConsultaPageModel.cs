/*
 * Holds the Renavam input for a vehicle query and prefills it from the last Sinesp lookup stored
 * in Settings. ConsultarCommand runs ConsultarAsync. IsFormValid hands the Renavam to Validacoes.
 * GoToInformacoesAdicionais pushes the additional-information page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.MA;
using velreZo.CheckPlaca.App.Views;
using Xamarin.Forms;
using System.ComponentModel;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class MAConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {

        public MAConsultaPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {
            Denatran = Settings.ConsultaSinesp;
            // Denatran is read without a null check, so Settings.ConsultaSinesp must be set before
            // this page model is created.
            Renavam = Denatran.Renavam;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Denatran Denatran { get; set; }

        public Command ConsultarCommand { get => new Command(async () => await ConsultarAsync()); }

        private string renavam;
        public string Renavam { get => renavam; set { if (string.Equals(renavam, value, StringComparison.Ordinal)) return; renavam = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Renavam))); } }

        private async Task<bool> IsFormValid()
        {
            // The result comes from Validacoes.ValidarRenavamAsync, and a false result makes the
            // form invalid.
            if (await Validacoes.ValidarRenavamAsync(Renavam) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This is async void, so callers cannot await the navigation or catch its exceptions.
        /// </summary>
        private async void GoToInformacoesAdicionais()
          => await Navigation.PushAsync(new InformacoesAdicionaisPage());

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
