/*
 * Runs a captcha-protected vehicle lookup against the SE service and, on success, opens the
 * additional information page. Renavam and security code start from the Denatran record kept in
 * Settings.ConsultaSinesp, and a successful query writes its result back into that same record
 * before navigating. Both async actions check Busy first so that a second tap is ignored while
 * work is in progress. A failed query shows the error and then loads a new captcha image.
 */
namespace velreZo.CheckPlaca.App.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Models;
    using Services.Consultas;
    using Views;
    using Xamarin.Forms;
    using Helpers;
    using System.IO;

    public class SEConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {
        private string renavam;
        public string Renavam
        {
            get => renavam;
            set
            {
                // Ordinal equality returns early when the value is unchanged, so bindings are not
                // notified for a no-op assignment; the other string setters follow the same rule.
                if (string.Equals(renavam, value, StringComparison.Ordinal))
                {
                    return;
                }

                renavam = value;
                OnPropertyChanged();
            }
        }

        private ImageSource captchaImage;
        public ImageSource CaptchaImage
        {
            get => captchaImage;
            set
            {
                if (Equals(captchaImage, value))
                {
                    return;
                }

                captchaImage = value;
                OnPropertyChanged();
            }
        }

        private string captchaTexto;
        public string CaptchaTexto
        {
            get => captchaTexto;
            set
            {
                if (string.Equals(captchaTexto, value, StringComparison.Ordinal))
                {
                    return;
                }

                captchaTexto = value;
                OnPropertyChanged();
            }
        }

        private string cdSeguranca;
        public string CdSeguranca
        {
            get => cdSeguranca;
            set
            {
                if (string.Equals(cdSeguranca, value, StringComparison.Ordinal))
                {
                    return;
                }

                cdSeguranca = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new Command wrapping the async method is built every time this property is read.
        /// </summary>
        public Command AtualizarCaptchaImageCommand => new Command(async () => await AtualizarCaptchaImageAsync());

        public Command ConsultarCommand => new Command(async () => await ConsultarAsync());

        public Denatran Denatran { get; set; }

        public SEConsultaPageModel(INavigation navigation, string viewFullName)
            : base(navigation, viewFullName)
        {
            // The record was stored by SinespConsultaPageModel before the state was chosen, so
            // Renavam and CdSeguranca are prefilled from any earlier values it holds.
            Denatran = Settings.ConsultaSinesp;

            Renavam = Denatran.Renavam;

            CdSeguranca = Denatran.CdSeguranca;
        }

        private async Task AtualizarCaptchaImageAsync()
        {
            // Ignoring the call while busy keeps a second image request from overlapping one that
            // is already running.
            if (Busy.IsBusy)
            {
                return;
            }

            try
            {
                Busy.BusyMessage = "Carregando imagem...";
                Busy.IsBusy = true;

                // A connectivity failure throws here and is reported by the general catch below.
                await VerificaConexaoDisponivelAsync(SE.Server);

                // The previously typed answer is cleared so it is not sent against the new image.
                CaptchaTexto = null;

                var imagem = await SE.CarregaCaptchaAsync();

                // The factory opens a new MemoryStream over the same byte array each time the
                // image source reads it.
                CaptchaImage = ImageSource.FromStream(() => new MemoryStream(imagem));

                // The hint appears only once, because the flag is cleared after the alert is
                // dismissed.
                if (Settings.ShowDicaCaptcha)
                {
                    await Application.Current.MainPage.DisplayAlert("DICA", "Toque na imagem para alterá-la.", "OK");
                    Settings.ShowDicaCaptcha = false;
                }
            }
            catch (TaskCanceledException ex) when (!ex.CancellationToken.IsCancellationRequested)
            {
                // This handler is reached when the task was cancelled without its own token
                // requesting it, as happens when a request times out. Other failures fall through
                // to the next handler, which shows their message.
                await Application.Current.MainPage.DisplayAlert("Ooops!", "O servidor não responde." + Environment.NewLine + "Por favor, tente novamente mais tarde.", "OK");
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK");
            }
            finally
            {
                // The flag is cleared on every path, including both catch blocks, so later
                // commands are not blocked.
                Busy.IsBusy = false;
            }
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

                await VerificaConexaoDisponivelAsync(SE.Server);

                // Each validator shows its own alert, so a failed form just returns.
                if (!await IsFormValid())
                {
                    return;
                }

                var dados = await SE.ConsultarPlacaAsync(Renavam, CdSeguranca, CaptchaTexto);

                // For an empty reply, the method returns silently if the record is already marked
                // SE. Otherwise it throws, and the catch shows the message and loads a new
                // captcha.
                if (string.IsNullOrEmpty(dados))
                {
                    if (Denatran.Estado == "SE")
                    {
                        return;
                    }
                    else
                    {
                        throw new ArgumentException("Não foi possível realizar a consulta de débitos do veículo.");
                    }
                }

                // Situacao holds the raw reply string from the service, and Estado records which
                // state produced it.
                Denatran.Situacao = dados;

                Denatran.Estado = "SE";

                // The update and navigation are run on the UI thread. Clearing the image means the
                // used captcha is not left on the page.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    CaptchaImage = null;
                    await Navigation.PushAsync(new InformacoesAdicionaisPage());
                });
            }
            catch (Exception ex)
            {
                // The message is copied into a local before the lambda captures it, and the lambda
                // runs later on the UI thread.
                var msgException = ex.Message;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Ooops!", msgException, "OK");
                    CaptchaImage = null;
                    // A new captcha is needed after a failed attempt, and it is only requested
                    // once the alert has been closed.
                    await AtualizarCaptchaImageAsync();
                });
            }
            finally
            {
                Busy.IsBusy = false;
            }
        }

        /// <summary>
        /// The checks run in order (Renavam, then security code, then captcha) and stop at the
        /// first failure, so the user sees at most one alert per attempt.
        /// </summary>
        private async Task<bool> IsFormValid()
        {
            if (!await Validacoes.ValidarRenavamAsync(Renavam))
            {
                return false;
            }

            if (!await Validacoes.ValidarCdSegurancaAsync(CdSeguranca))
            {
                return false;
            }

            if (!await Validacoes.ValidarCaptchaAsync(CaptchaTexto))
            {
                return false;
            }

            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling setter's property name, for example "Renavam".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
