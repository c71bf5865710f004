/*
 * Holds a vehicle query form that can look up either by Renavam or by chassis, prefilled from the
 * last Sinesp lookup stored in Settings. TipoConsultaSelecionado holds "RENAVAM" or "CHASSI".
 * ExibirRenavam, ExibirChassi and the AlterarTipoConsulta label are computed from it, and its
 * setter notifies all of them. AlterarTipoConsultaSelecionadoCommand flips the mode by assigning
 * the label's value, and ConsultarCommand runs ConsultarAsync.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.MG;
using velreZo.CheckPlaca.App.Views;
using Xamarin.Forms;
using System.ComponentModel;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class MGConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {

        public MGConsultaPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {
            Denatran = Settings.ConsultaSinesp;
            Renavam = Denatran.Renavam;
            Chassi = Denatran.ChassiCompleto;

            // With no stored choice, the page opens in Renavam mode.
            TipoConsultaSelecionado = Denatran.TipoPesquisaSelecionado ?? "RENAVAM";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Denatran Denatran { get; set; }
        /// <summary>
        /// Returns the mode to switch to: "RENAVAM" gives "CHASSI", and any other value, including
        /// null, gives "RENAVAM".
        /// </summary>
        public string AlterarTipoConsulta
        {
            get
            {
                if (TipoConsultaSelecionado == "RENAVAM")
                {
                    return "CHASSI";
                }

                return "RENAVAM";
            }
        }



        public Command AlterarTipoConsultaSelecionadoCommand { get => new Command(() => AlterarTipoConsultaSelecionado()); }
        private void AlterarTipoConsultaSelecionado()
        {
            // For example, in Renavam mode this assigns "CHASSI", after which ExibirChassi is
            // true, ExibirRenavam is false and the label reads "RENAVAM".
            TipoConsultaSelecionado = AlterarTipoConsulta;
        }
        public Command ConsultarCommand { get => new Command(async () => await ConsultarAsync()); }


        private string renavam;
        public string Renavam { get => renavam; set { if (string.Equals(renavam, value, StringComparison.Ordinal)) return; renavam = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Renavam))); } }
        private string chassi;
        public string Chassi { get => chassi; set { if (string.Equals(chassi, value, StringComparison.Ordinal)) return; chassi = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Chassi))); } }
        private string tipoConsultaSelecionado;
        /// <summary>
        /// The computed properties have no setters, so this setter must raise their notifications
        /// or bindings to them would show stale values.
        /// </summary>
        public string TipoConsultaSelecionado
        {
            get => tipoConsultaSelecionado; set
            {
                if (string.Equals(tipoConsultaSelecionado, value, StringComparison.Ordinal)) return;
                tipoConsultaSelecionado = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ExibirChassi)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ExibirRenavam)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AlterarTipoConsulta)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AlterarTipoConsultaSelecionadoCommand)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoConsultaSelecionado)));
            }
        }

        public bool ExibirRenavam
        {
            get
            {
                if (TipoConsultaSelecionado == "RENAVAM")
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// ExibirRenavam and ExibirChassi are both false for any value other than the two known
        /// strings.
        /// </summary>
        public bool ExibirChassi
        {
            get
            {
                if (TipoConsultaSelecionado == "CHASSI")
                {
                    return true;
                }

                return false;
            }
        }


        private async Task<bool> IsFormValid()
        {
            // Only the Renavam is passed to Validacoes, whichever mode is selected.
            if (await Validacoes.ValidarRenavamAsync(Renavam) == false)
            {
                return false;
            }

            return true;
        }

        private async void GoToInformacoesAdicionais()
          => await Navigation.PushAsync(new InformacoesAdicionaisPage());

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
