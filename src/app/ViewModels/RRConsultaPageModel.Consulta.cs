using System;
using System.Net;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RRConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
                return;

            try
            {
                await VerificaConexaoDisponivelAsync(Services.Consultas.RR.Server);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                var detran = await Services.Consultas.RR.ConsultaVeiculoAsync(Denatran.Placa, Renavam);
                var campos = Services.Resultados.RR.MontaResultado(detran);
                var veiculo = detran.DadosVeiculo;

                if (Denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = Denatran.Placa,
                        PlacaLetras = Denatran.PlacaLetras,
                        PlacaNumeros = Denatran.PlacaNumeros,
                        Renavam = Renavam,
                        MarcaModelo = veiculo.DescricaoMarcaModelo.Trim().ToUpper(),
                        Cor = veiculo.DescricaoCor.Trim().ToUpper(),
                        Municipio = veiculo.NomeMunicipio.Trim().ToUpper(),
                        Estado = "RR",
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    Denatran.Renavam = Renavam;
                    Denatran.MarcaModelo = veiculo.DescricaoMarcaModelo.Trim().ToUpper();
                    Denatran.Cor = veiculo.DescricaoCor.Trim().ToUpper();
                    Denatran.Municipio = veiculo.NomeMunicipio.Trim().ToUpper();
                    Denatran.Estado = "RR";
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "RR")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(OpenInformacoesAdicionaisPage);
            }
            catch (SimpleHttpResponseException ex) when (ex.StatusCode == HttpStatusCode.ServiceUnavailable || ex.StatusCode == HttpStatusCode.Forbidden)
            {
                MsgTimeout();
            }
            catch (TaskCanceledException ex) when (!ex.CancellationToken.IsCancellationRequested)
            {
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
