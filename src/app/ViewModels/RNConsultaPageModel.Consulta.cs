using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RNConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
                return;

            try
            {
                await VerificaConexaoDisponivelAsync(Services.Consultas.RN.Server);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                var pagina = await Services.Consultas.RN.ExecutaConsultaAsync(Denatran.Placa, Renavam);

                var (campos, veiculo) = Services.Resultados.RN.MontaResultado(pagina);

                if (Denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = Denatran.Placa,
                        PlacaLetras = Denatran.PlacaLetras,
                        PlacaNumeros = Denatran.PlacaNumeros,
                        Renavam = Renavam,
                        MarcaModelo = veiculo.MarcaModelo,
                        AnoFabricacaoModelo = veiculo.AnoFabricacaoModelo,
                        Cor = veiculo.Cor,
                        Municipio = veiculo.Municipio,
                        Estado = "RN",
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    Denatran.Renavam = Renavam;
                    Denatran.MarcaModelo = veiculo.MarcaModelo;
                    Denatran.Cor = veiculo.Cor;
                    Denatran.Municipio = veiculo.Municipio;
                    Denatran.Estado = "RN";
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "RN")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(OpenInformacoesAdicionaisPage);
            }
            catch (CheckPlacaException ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK");
                });
            }
            catch (TaskCanceledException ex) when (!ex.CancellationToken.IsCancellationRequested)
            {
                MsgTimeout();
            }
            catch
            {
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
    }
}
