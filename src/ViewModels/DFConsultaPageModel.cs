/*
 * Runs a Renavam-only vehicle query through DF for the shared Settings.ConsultaSinesp record and
 * shows the result as one section on the additional-information page. ConsultarCommand validates
 * the Renavam, checks that DF.URL is reachable and raises Busy. It then reads the fields and
 * vehicle returned by DF.DadosDeConsultaAsync and rewrites Settings.ConsultaSinesp and
 * Settings.InformacoesAdicionais, with the state fixed to "DF", before pushing
 * InformacoesAdicionaisPage.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Xamarin.Forms;
using Plugin.Messaging;

using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Interfaces;
using velreZo.CheckPlaca.App.Models;

using velreZo.CheckPlaca.App.Services.Consultas;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class DFConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {
        private string renavam;

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        public string Renavam
        {
            get { return renavam; }
            set
            {
                if (string.Equals(renavam, value, StringComparison.Ordinal))
                    return;

                renavam = value;
                OnPropertyChanged();
            }
        }

        public Denatran Denatran { get; set; }
        #endregion

        public DFConsultaPageModel(INavigation navigation, string viewFullName)
                               : base(navigation, viewFullName)
        {
            Denatran = Settings.ConsultaSinesp;
            // Prefills Renavam from the stored record; the query sends this edited value and
            // writes it back to the record on success.
            Renavam = Denatran.Renavam;
        }

        public Command ConsultarCommand
        {
            get
            {
                // Each read builds a new Command wrapping ConsultarAsync, which shows its own
                // alerts for failures once validation passes.
                return new Command(async () =>
                {
                    await ConsultarAsync();
                });
            }
        }

        private async Task ConsultarAsync()
        {
            // Validation runs before the try, so a rejected Renavam returns before Busy is raised.
            if (!await IsFormValid())
                return;

            try
            {
                // Runs before Busy is raised; when offline or when DF.URL is unreachable, its
                // CheckPlacaException is shown by the first handler below.
                await VerificaConexaoDisponivelAsync(DF.URL);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                (var campos, var veiculo) = await DF.DadosDeConsultaAsync(Renavam);

                var lstCampos = new List<Campo>();

                // All returned fields go into a single "Dados Básicos" section, shown even when
                // the list is empty.
                lstCampos.Add(new Campo
                {
                    Titulo = "Dados Básicos",
                    Campos = new List<Campo>(campos)
                });

                // A null Municipio builds a fresh record from the response; the plate is split
                // after three characters, so "ABC1234" becomes "ABC-1234", "ABC" and "1234", and a
                // shorter plate throws into the generic handler.
                if (Denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = string.Concat(veiculo.Placa.Substring(0, 3), "-", veiculo.Placa.Substring(3)),
                        PlacaLetras = veiculo.Placa.Substring(0, 3),
                        PlacaNumeros = veiculo.Placa.Substring(3),
                        Renavam = Renavam,
                        MarcaModelo = veiculo.MarcaModelo,
                        Cor = veiculo.Pintura.Trim().ToUpper(),
                        Municipio = veiculo.Municipio,
                        Estado = "DF",
                        UltimaTentativa = DateTime.Now,
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    // Otherwise the existing record is updated in place and stored again; Estado
                    // is forced to "DF" in both branches.
                    Denatran.Renavam = Renavam;
                    Denatran.MarcaModelo = veiculo.MarcaModelo;
                    Denatran.Cor = veiculo.Pintura.Trim().ToUpper();
                    Denatran.Municipio = veiculo.Municipio;
                    Denatran.Estado = "DF";
                    Denatran.UltimaTentativa = DateTime.Now;
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                // Keyed by the unformatted plate; the JSON round trip gives a List<Campo> that
                // shares no objects with lstCampos.
                Settings.InformacoesAdicionais = new ResultadoConsulta(veiculo.Placa, "DF")
                {
                    Campos = JsonConvert.DeserializeObject<List<Campo>>(JsonConvert.SerializeObject(lstCampos)),
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushAsync(new Views.InformacoesAdicionaisPage());
                });
            }
            catch (CheckPlacaException ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK");
                });
            }
            catch
            {
                // Every other failure, timeouts and HTTP errors included, gets the fixed generic
                // message; this class uses no timeout alert.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Ooops!",
                                                                    "Ocorreu um erro ao executar a consulta." + Environment.NewLine +
                                                                    "Por favor, verifique os dados e tente novamente.",
                                                                    "OK");
                });
            }
            finally
            {
                // Runs on every exit, including a failed connection check that happens before Busy
                // is raised.
                Busy.IsBusy = false;
            }
        }

        private async Task<bool> IsFormValid()
        {
            // RENAVAM
            if (!await Validacoes.ValidarRenavamAsync(Renavam))
                return false;

            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
