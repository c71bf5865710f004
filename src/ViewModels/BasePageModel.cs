/*
 * Shared base for the per-state query view models: it holds the navigation object, the view's full
 * name and the Busy indicator. It also offers a connectivity check and a wrapper that runs a query
 * with the standard error alerts. ExecutaComAvisosAsync calls VerificaConexaoDisponivelAsync
 * first, so a failed check surfaces as a CheckPlacaException alert. MsgTimeout is the shared alert
 * for timeouts and 503/403 responses.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Net.Http;
using System.Web;
using System.Text;

using Xamarin.Forms;

using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Models;

using Plugin.Connectivity;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class BasePageModel
    {
        /// <summary>
        /// One Busy instance per view model; subclasses change BusyMessage and toggle IsBusy around
        /// their own work.
        /// </summary>
        public Busy Busy { get; set; } = new Busy { IsBusy = false, BusyMessage = "Consultando ..." };

        public BasePageModel(INavigation navigation, string viewFullName)
        {
            Navigation = navigation;
            ViewFullName = viewFullName;            
        }

        public INavigation Navigation
        {
            get;
            private set;
        }

        public string ViewFullName
        {
            get;
            private set;
        }

        public async Task VerificaConexaoDisponivelAsync(string server)
        {
            if (!CrossConnectivity.Current.IsConnected)
                throw new CheckPlacaException("Sem conexão com a internet.", false, false, false, false, false, true);

            // Each reachability probe waits up to 15 seconds, so an unreachable server can take
            // about 30 seconds before the exception is thrown.
            if (!await CrossConnectivity.Current.IsRemoteReachable(server, new TimeSpan(0, 0, 15)))
            {
                var sb = new StringBuilder();

                sb.AppendLine("Não foi possível conectar-se ao servidor.");

                // A second probe to a public host picks the advice: if it also fails, the device
                // connection is blamed; otherwise the server is.
                if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", new TimeSpan(0, 0, 15)))
                    sb.AppendLine("Por favor, verifique sua conexão e tente novamente.");
                else
                    sb.AppendLine("Por favor, tente novamente mais tarde.");

                throw new CheckPlacaException(sb.ToString(), false, false, false, false, false, true);
            }
        }

        // Verifica a conexão com o servidor do estado e executa a consulta com o Busy ligado; os erros viram os avisos das páginas de consulta.
        public async Task ExecutaComAvisosAsync(string server, Func<Task> consulta)
        {
            try
            {
                // The check runs while Busy is still false; if it throws, the finally still resets
                // Busy, which is harmless.
                await VerificaConexaoDisponivelAsync(server);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                await consulta();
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
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK");
                });
            }
            catch
            {
                // Any other exception is replaced by a fixed generic message, and its own text is
                // not shown.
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
                Busy.IsBusy = false;
            }
        }

        public void MsgTimeout()
        {
            // The alert is posted to the main thread and MsgTimeout returns at once, so callers
            // reach their finally without waiting for the alert.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!",
                                                                     "O servidor indisponível no momento." + Environment.NewLine +
                                                                     "Por favor, tente novamente mais tarde.",
                                                                     "OK");
            });
        }
    }
}
