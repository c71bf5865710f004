/*
 * Collects a licence plate and checks its format. It then replaces Settings.ConsultaSinesp with a
 * fresh Denatran record containing only the plate and the query time, and opens the state
 * selection page, where each state's lookup model reads that record. UsarSinesp chooses the button
 * label, and Reset clears the entry fields and shows the plate selection view.
 */
namespace velreZo.CheckPlaca.App.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Models;
    using Views;
    using Xamarin.Forms;
    using Helpers;
    using System.Text.RegularExpressions;

    public class SinespConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {
        private bool usarSinesp;
        public bool UsarSinesp
        {
            get => usarSinesp;
            set
            {
                if (usarSinesp == value)
                {
                    return;
                }

                usarSinesp = value;
                // LabelBotao is computed from this flag, so it is notified as well; true gives
                // "CONSULTAR" and false gives "SELECIONAR ESTADO".
                OnPropertyChanged(nameof(LabelBotao));
                OnPropertyChanged();
            }
        }

        public string LabelBotao => UsarSinesp ? "CONSULTAR" : "SELECIONAR ESTADO";

        private bool viewSelecaoPlacasVisible;
        public bool ViewSelecaoPlacasVisible
        {
            get => viewSelecaoPlacasVisible;
            set
            {
                if (viewSelecaoPlacasVisible == value)
                {
                    return;
                }

                viewSelecaoPlacasVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The field is initialised at construction so that Reset and IsFormValid can read it
        /// before any assignment.
        /// </summary>
        private SinespConsulta sinespConsulta = new SinespConsulta();
        public SinespConsulta SinespConsulta
        {
            get => sinespConsulta;
            set
            {
                if (Equals(sinespConsulta, value))
                {
                    return;
                }

                sinespConsulta = value;
                // Bindings to ResetCommand are told to re-read it, which yields a new Command
                // bound to Reset.
                OnPropertyChanged(nameof(ResetCommand));
                OnPropertyChanged();
            }
        }

        public Command ResetCommand => new Command(Reset);

        public Command ConsultarCommand => new Command(async () => await ConsultarAsync());

        public SinespConsultaPageModel(INavigation navigation, string viewFullName)
            : base(navigation, viewFullName)
        {
        }

        /// <summary>
        /// Sets seven fields of SinespConsulta to empty strings, clears Busy, and makes the plate
        /// selection view visible.
        /// </summary>
        private void Reset()
        {
            SinespConsulta.L1 = "";
            SinespConsulta.L2 = "";
            SinespConsulta.L3 = "";

            SinespConsulta.N1 = "";
            SinespConsulta.N2 = "";
            SinespConsulta.N3 = "";
            SinespConsulta.N4 = "";

            Busy.IsBusy = false;
            ViewSelecaoPlacasVisible = true;
        }

        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
            {
                return;
            }

            // Navigation is posted to the UI thread, so this method returns without waiting for
            // the page push.
            Device.BeginInvokeOnMainThread(async () => await SelecaoEstado());
        }

        private async Task SelecaoEstado()
        {
            // Every other field is set to null, so nothing from an earlier lookup carries into the
            // new one. For example, "ABC" plus "1234" gives Placa "ABC1234".
            Settings.ConsultaSinesp = new Denatran
            {
                AnoFabricacaoModelo = null,
                Chassi = null,
                Cor = null,
                DataHoraConsulta = DateTime.Now,
                Estado = null,
                MarcaModelo = null,
                Municipio = null,
                Placa = SinespConsulta.PlacaLetras + SinespConsulta.PlacaNumeros,
                PlacaLetras = SinespConsulta.PlacaLetras,
                PlacaNumeros = SinespConsulta.PlacaNumeros,
                Renavam = null,
                Situacao = null
            };

            await Navigation.PushAsync(new SelecaoEstadoPage());
        }
        
        private async Task<bool> IsFormValid()
        {
            // Examples: "ABC1234" and "AB123" match the first alternative, "ABC1D23" matches the
            // second, and "ABCDEFG" fails because it has no digits.
            if (string.IsNullOrWhiteSpace(SinespConsulta.PlacaLetras) ||
                string.IsNullOrWhiteSpace(SinespConsulta.PlacaNumeros) ||
                !Regex.Match(SinespConsulta.PlacaLetras + SinespConsulta.PlacaNumeros, "[A-Z]{2,3}[0-9]{3,4}|[A-Z]{3}[0-9][A-Z][0-9]{2}").Success)
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "Placa inválida.", "OK");
                // Both parts are cleared after the alert so the user starts the plate again from
                // empty.
                SinespConsulta.PlacaLetras = string.Empty;
                SinespConsulta.PlacaNumeros = string.Empty;
                return false;
            }

            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
