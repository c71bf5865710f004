/*
 * Looks up a vehicle in the SP service using only its Renavam. When the detail in the reply
 * carries a Renavam, the model fetches that vehicle's debts, then copies the detail fields into
 * the shared Denatran record from Settings and opens the additional information page. Busy guards
 * against overlapping runs, connectivity and Renavam validation come first, and any exception is
 * shown as an alert.
 */
namespace velreZo.CheckPlaca.App.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Models;
    using Models.SP;
    using Models.SP.PesquisarDebitosContribuinte.Out;
    using Services.Consultas;
    using Views;
    using Xamarin.Forms;
    using Helpers;
    using System.Collections.Generic;

    public class SPConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {
        private string renavam;
        public string Renavam
        {
            get => renavam;
            set
            {
                if (string.Equals(renavam, value, StringComparison.Ordinal))
                {
                    return;
                }

                renavam = value;
                OnPropertyChanged();
            }
        }

        public Command ConsultarCommand => new Command(async () => await ConsultarAsync());

        public Denatran Denatran { get; set; }

        public SPConsultaPageModel(INavigation navigation, string viewFullName)
            : base(navigation, viewFullName)
        {
            // The Renavam is prefilled from the record saved before state selection, which may be
            // null.
            Denatran = Settings.ConsultaSinesp;

            Renavam = Denatran.Renavam;
        }

        private async Task ConsultarAsync()
        {
            if (Busy.IsBusy)
            {
                return;
            }

            try
            {
                Busy.BusyMessage = "Carregando...";
                Busy.Enabled = false;

                await VerificaConexaoDisponivelAsync(SP.Server);

                if (!await IsFormValid())
                {
                    return;
                }

                var detran = await SP.ConsultarPlacaRenavamAsync(Renavam);

                List<Debito> debitos = null;

                // Debts are requested only when the detail carries a Renavam. The search id and
                // the list are attached only when at least one debt came back.
                if (!string.IsNullOrEmpty(detran.Detalhe?.Renavam))
                {
                    string id;
                    (id, debitos) = await SP.ConsultarDebitosVeiculoAsync(detran.Detalhe.Renavam);

                    // The null-conditional makes this false both for a null list and for a count
                    // of zero.
                    if (debitos?.Count > 0)
                    {
                        detran.Detalhe.Debitos = debitos;
                        detran.Detalhe.IdPesquisa = id;
                    }
                }

                Denatran.MarcaModelo = detran.Detalhe.MarcaModelo;
                Denatran.Cor = detran.Detalhe.Cor;
                Denatran.AnoFabricacaoModelo = detran.Detalhe.AnoFabricacaoModelo;
                Denatran.Municipio = detran.Detalhe.Municipio;
                Denatran.Chassi = detran.Detalhe.Chassi;
                // For example, a list with 2 debts gives "COM DÉBITOS", while a null or empty list
                // gives "SEM DÉBITOS".
                Denatran.Situacao = detran.Detalhe.Debitos?.Count > 0 ? "COM DÉBITOS" : "SEM DÉBITOS";

                // The Renavam returned by the service replaces the value the user typed.
                Denatran.Renavam = detran.Detalhe.Renavam;
                Denatran.IdPesquisa = detran.Detalhe.IdPesquisa;

                Denatran.Estado = "SP";

                Device.BeginInvokeOnMainThread(async () => await Navigation.PushAsync(new InformacoesAdicionaisPage()));
            }
            catch (Exception ex)
            {
                // The alert is marshalled to the UI thread, and the lambda captures the exception
                // to read its message there.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK"));
            }
            finally
            {
                Busy.IsBusy = false;
            }
        }

        private async Task<bool> IsFormValid()
        {
            // Renavam is the only input this lookup needs, so it is the only check.
            if (!await Validacoes.ValidarRenavamAsync(Renavam))
            {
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
