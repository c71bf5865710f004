/*
 * Runs a chained vehicle query through Consultas for the plate and Renavam in the shared
 * Settings.ConsultaSinesp record, then hands the combined result to the additional-information
 * page. The constructor copies the stored record and its Renavam into the view model.
 * ConsultarCommand validates the Renavam, then asks for situation, licensing, lien and fines in
 * that order, stopping after either of the first two if it returns a message. On success it
 * rewrites Settings.ConsultaSinesp and Settings.InformacoesAdicionais before
 * InformacoesAdicionaisPage is pushed, so both stored values are in place first.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Xamarin.Forms;
using Plugin.Messaging;
using Plugin.Connectivity;

using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Interfaces;
using velreZo.CheckPlaca.App.Models;

using velreZo.CheckPlaca.App.Services.Consultas;

using Newtonsoft.Json;

//Ignore warnings in this file
#pragma warning disable 0067, 1998

using Veiculos.BA.Services;
using Veiculos.BA.Services.Models;

using Flurl.Http;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class BAConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {
        private string renavam;

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        public string Renavam
        {
            get { return renavam; }
            set
            {
                // Ordinal comparison skips notification when the text is unchanged, so rebinding
                // the same value raises no PropertyChanged.
                if (string.Equals(renavam, value, StringComparison.Ordinal))
                    return;

                renavam = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Record loaded from Settings.ConsultaSinesp in the constructor; ConsultarAsync either
        /// updates it in place or stores a new record in its place.
        /// </summary>
        public Denatran Denatran { get; set; }
        #endregion

        public BAConsultaPageModel(INavigation navigation, string viewFullName)
                               : base(navigation, viewFullName)
        {
            Denatran = Settings.ConsultaSinesp;
            // Prefills the editable Renavam from the stored record; the queries use this property,
            // not Denatran.Renavam, and write it back on success.
            Renavam = Denatran.Renavam;
        }

        public Command ConsultarCommand
        {
            get
            {
                // Each read builds a new Command wrapping ConsultarAsync, which shows its own
                // alerts for failures once validation has passed.
                return new Command(async () =>
                {
                    await ConsultarAsync();
                });
            }
        }

        private async Task ConsultarAsync()
        {
            // Validation runs outside the try, so a rejected Renavam returns before Busy is raised
            // and nothing needs resetting.
            if (!await IsFormValidAsync())
                return;

            try
            {
                var preferencias = Settings.InformacoesAdicionais; //dar de quebra, carrego aqui as preferencias!

                // Raised inside the try so the finally clears it on every exit, including the
                // early returns after a service message.
                Busy.IsBusy = true;

                // Pego a situação do veículo

                var (resultado, situacao) = await Consultas.SituacaoVeiculoAsync(Denatran.Placa)
                                                           .ConfigureAwait(true);

                // A non-null first element means the service sent a message instead of data; it is
                // shown upper-cased and the chain stops, leaving both stored settings untouched.
                if (resultado != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("Ooops!", resultado.mensagem.ToUpper(), "OK");
                    });

                    return;
                }

                // Depois pega o licenciamento

                var (resultadoLicenciamento, licenciamento) = await Consultas.LicenciamentoAsync(Renavam);

                // Same rule for licensing: a message stops the query before lien and fines are
                // requested.
                if (resultadoLicenciamento != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("Ooops!", resultadoLicenciamento.mensagem.ToUpper(), "OK");
                    });

                    return;
                }

                // Depois pega gravame

                var (_, gravame) = await Consultas.GravameAsync(Renavam);

                // Depois multas

                var (_, multas) = await Consultas.MultasAsync(Renavam);

                // Por fim mostro na tela os resultados

                var lstCampos = Resultados.MontaResultadoParaAplicativo(situacao, multas, licenciamento, gravame);

                // A null Municipio selects building a fresh record; Municipio is not set in it, so
                // a later query on that stored record takes this branch again. Cor comes from the
                // first value group of the first situation component, MarcaModelo from the fines
                // section named "Dados do Veículo"; if a key or section is missing, First throws
                // and the general catch shows its message.
                if (Denatran.Municipio == null)
                {
                    //A placa e RENAVAM vem de inicio e nao são apresentados
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = Denatran.Placa,
                        PlacaLetras = Denatran.PlacaLetras,
                        PlacaNumeros = Denatran.PlacaNumeros,
                        Renavam = Renavam,
                        Cor = situacao[0].componentes[0].valor[0].First(x => x.chave == "Cor").valor.Trim().ToUpper(),
                        Estado = "BA",
                        MarcaModelo = multas.First(x => x.nome == "Dados do Veículo")
                                            .componentes[0].valor[0].First(x => x.chave == "Modelo").valor.Trim().ToUpper(),
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    // Otherwise the existing record is updated in place with the edited Renavam
                    // and this view's name, then stored again.
                    Denatran.Renavam = Renavam;
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                // The JSON round trip turns lstCampos into a new List<Campo> that shares no
                // objects with the query results; the timestamp is taken in UTC.
                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "BA")
                {
                    Campos = JsonConvert.DeserializeObject<List<Campo>>(JsonConvert.SerializeObject(lstCampos)),
                    DataHoraConsulta = DateTime.UtcNow
                };

                // Navigation is posted to the main thread, and ConsultarAsync reaches its finally
                // without waiting for the push.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushAsync(new Views.InformacoesAdicionaisPage());
                });
            }
            catch (FlurlHttpTimeoutException)
            {
                // Flurl timeouts get the shared server-unavailable message; every other exception
                // shows its own message text.
                MsgTimeout();
            }
            catch(Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK");
                });
            }
            finally
            {
                Busy.IsBusy = false;
            }
        }

        private async Task<bool> IsFormValidAsync()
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
