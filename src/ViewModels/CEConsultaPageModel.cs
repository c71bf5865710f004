/*
 * Runs a captcha-protected vehicle query for the Renavam of the shared Settings.ConsultaSinesp
 * record and turns the returned groups into sections for the additional-information page.
 * AtualizarCaptchaImageCommand builds the captcha image from the bytes returned by
 * CE.CarregaCaptchaAsync and clears any typed answer. ConsultarCommand validates the Renavam and
 * the answer, checks that CE.URL is reachable and sends both. On success it rewrites
 * Settings.ConsultaSinesp and Settings.InformacoesAdicionais before pushing
 * InformacoesAdicionaisPage. Both commands share Busy: a refresh is skipped while it is raised,
 * and an unexpected query error fetches a new captcha after its alert.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Xamarin.Forms;
using Plugin.Messaging;

//Ignore warnings in this file
#pragma warning disable 0067, 1998

using Newtonsoft.Json;

using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Interfaces;
using velreZo.CheckPlaca.App.Models;

using velreZo.CheckPlaca.App.Services.Consultas;
using System.Collections.Generic;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class CEConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {
        private string renavam;
        /// <summary>
        /// Image bound for the captcha; set to null after a successful query, and before the
        /// refresh that follows an unexpected error.
        /// </summary>
        private ImageSource captchaImage;
        /// <summary>
        /// The user's answer to the current captcha; cleared whenever a new image is requested, so
        /// an old answer does not go out with a new image.
        /// </summary>
        private string captchaTexto;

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

        public ImageSource CaptchaImage
        {
            get { return captchaImage; }
            set
            {
                // Assigning the same instance again raises no notification; each refresh creates a
                // new source through FromStream, so it always notifies.
                if (object.Equals(captchaImage, value))
                    return;

                captchaImage = value;
                OnPropertyChanged();
            }
        }

        public string CaptchaTexto
        {
            get { return captchaTexto; }
            set
            {
                if (string.Equals(captchaTexto, value, StringComparison.Ordinal))
                    return;

                captchaTexto = value;
                OnPropertyChanged();
            }
        }

        public Denatran Denatran { get; set; }
        #endregion

        public CEConsultaPageModel(INavigation navigation, string viewFullName)
                               : base(navigation, viewFullName)
        {
            Denatran = Settings.ConsultaSinesp;
            // No captcha is loaded here; CaptchaImage and CaptchaTexto stay null until
            // AtualizarCaptchaImageCommand runs.
            Renavam = Denatran.Renavam;
        }

        public Command AtualizarCaptchaImageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await AtualizarCaptchaImageAsync();
                });
            }
        }

        private async Task AtualizarCaptchaImageAsync()
        {
            // A tap while a query or another refresh holds Busy does nothing, so image requests do
            // not overlap.
            if (Busy.IsBusy)
                return;

            try
            {
                Busy.BusyMessage = "Carregando imagem...";
                Busy.IsBusy = true;

                // Clearing the answer first keeps a stale answer from being sent with the new
                // image.
                CaptchaTexto = null;
                var image = await CE.CarregaCaptchaAsync();

                // The factory opens a new MemoryStream over the same bytes on each call, so the
                // image can be read again without reusing a consumed stream.
                CaptchaImage = ImageSource.FromStream(() =>
                {
                    return new System.IO.MemoryStream(image);
                });
                                
                // The hint is shown only while the flag is set, and the flag is cleared only after
                // the user dismisses the hint; since the alert is awaited inside the try, Busy
                // stays raised until then.
                if (Settings.ShowDicaCaptcha)
                {
                    await Application.Current.MainPage.DisplayAlert("DICA", "Toque na imagem para alterá-la.", "OK");
                    Settings.ShowDicaCaptcha = false;
                }
            }
            catch (SimpleHttpResponseException ex) when (ex.StatusCode == HttpStatusCode.ServiceUnavailable || ex.StatusCode == HttpStatusCode.Forbidden)
            {
                //if IIS is aumatically blocking(503) ou Blocked by Policy - HttpStatusCode.Forbidden(403)
                MsgTimeout();
            }
            catch (TaskCanceledException ex) when (!ex.CancellationToken.IsCancellationRequested)
            {
                //if timed out
                MsgTimeout();
            }
            catch (Exception ex)
            {
                // This alert is awaited directly rather than posted, so Busy is cleared only after
                // it is dismissed.
                await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK");
            }
            finally
            {
                Busy.IsBusy = false;
            }
        }

        public Command ConsultarCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ConsultarAsync();
                });
            }
        }

        private async Task ConsultarAsync()
        {
            // Both the Renavam and the captcha answer must pass before anything is sent.
            if (!await IsFormValid())
                return;

            try
            {
                // Throws CheckPlacaException when offline or when CE.URL is unreachable; that goes
                // to the "Erro" handler below, which keeps the current captcha.
                await VerificaConexaoDisponivelAsync(CE.URL);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                // grupos carries the result sections in Item2 to Item6; Item2 is always added, and
                // the others below only when they are non-empty.
                var (grupos, veiculo, msgException) = await CE.DadosDeConsultaAsync(Renavam, CaptchaTexto);

                var lstCampos = new List<Campo>();

                lstCampos.Add(new Campo
                {
                    Titulo = "Situação do Veículo",
                    Campos = new List<Campo>(grupos.Item2)
                });

                // Example: if only Item4 has entries, lstCampos holds two sections, the vehicle
                // situation and the fines still to fall due.
                if (grupos.Item3.Count > 0)
                {
                    lstCampos.Add(new Campo
                    {
                        Titulo = "Multas - Tramitação Indevida",
                        Campos = new List<Campo>(grupos.Item3)
                    });
                }

                if (grupos.Item4.Count > 0)
                {
                    lstCampos.Add(new Campo
                    {
                        Titulo = "Notificações de Multas a Vencer",
                        Campos = new List<Campo>(grupos.Item4)
                    });
                }

                if (grupos.Item5.Count > 0)
                {
                    lstCampos.Add(new Campo
                    {
                        Titulo = "Notificações de Multas Vencidas",
                        Campos = new List<Campo>(grupos.Item5)
                    });
                }

                if (grupos.Item6.Count > 0)
                {
                    lstCampos.Add(new Campo
                    {
                        Titulo = "Outras Multas",
                        Campos = new List<Campo>(grupos.Item6)
                    });
                }

                // A null Municipio selects building a fresh record from the response. The plate is
                // split after its third character: "ABC1234" gives Placa "ABC-1234", PlacaLetras
                // "ABC" and PlacaNumeros "1234". A plate shorter than three characters makes
                // Substring throw, and the general catch reports it.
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
                        Estado = veiculo.UF,
                        UltimaTentativa = DateTime.Now,
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    // Otherwise the stored record keeps its plate fields; its descriptive fields,
                    // Renavam, attempt time and view name are refreshed before it is stored again.
                    Denatran.Renavam = Renavam;
                    Denatran.MarcaModelo = veiculo.MarcaModelo;
                    Denatran.Cor = veiculo.Pintura.Trim().ToUpper();
                    Denatran.Municipio = veiculo.Municipio;
                    Denatran.Estado = veiculo.UF;
                    Denatran.UltimaTentativa = DateTime.Now;
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                // Keyed by the unformatted plate and the UF from the response; the JSON round trip
                // yields a List<Campo> that shares no objects with lstCampos.
                Settings.InformacoesAdicionais = new ResultadoConsulta(veiculo.Placa, veiculo.UF)
                {
                    Campos = JsonConvert.DeserializeObject<List<Campo>>(JsonConvert.SerializeObject(lstCampos)),
                    DataHoraConsulta = DateTime.UtcNow
                };

                // The used image is cleared after success; the answer in CaptchaTexto is left as
                // typed.
                CaptchaImage = null;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushAsync(new Views.InformacoesAdicionaisPage());
                });                
            }
            catch (SimpleHttpResponseException ex) when (ex.StatusCode == HttpStatusCode.ServiceUnavailable || ex.StatusCode == HttpStatusCode.Forbidden)
            {
                //if IIS is aumatically blocking(503) ou Blocked by Policy - HttpStatusCode.Forbidden(403)
                MsgTimeout();
            }
            catch (TaskCanceledException ex) when (!ex.CancellationToken.IsCancellationRequested)
            {
                //if timed out
                MsgTimeout();
            }
            catch (CheckPlacaException ex)
            {
                // Connection failures and other CheckPlacaException cases use the title "Erro" and
                // keep the current captcha.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Erro", ex.Message, "OK");
                });
            }
            catch (Exception ex)
            {
                // Appends the inner exception's message, when there is one, on a new line after
                // the outer message.
                var msgException = ex.InnerException == null ? ex.Message :
                    $"{ex.Message}{ Environment.NewLine } { ex.InnerException.Message}";

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Ooops!", msgException, "OK");

                    // The image is cleared and a new one fetched only after the alert is
                    // dismissed; by then the finally below has normally cleared Busy, which the
                    // refresh's guard requires.
                    CaptchaImage = null;

                    await AtualizarCaptchaImageAsync();
                });
            }
            finally
            {
                Busy.IsBusy = false;
            }
        }

        private async Task<bool> IsFormValid()
        {
            // RENAVAM
            if (! await Validacoes.ValidarRenavamAsync(Renavam))
                return false;

            // CAPTCHA
            if (! await Validacoes.ValidarCaptchaAsync(CaptchaTexto))
                return false;

            return true;
        }       

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
