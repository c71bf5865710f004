using System;
using System.Net;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class PRConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
                return;

            try
            {
                await VerificaConexaoDisponivelAsync(Services.Consultas.PR.Server);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                var detran = await Services.Consultas.PR.ExecutaConsulta1Async(Denatran.PlacaLetras + Denatran.PlacaNumeros, Renavam);

                var campos = Services.Resultados.PR.MontaResultado(detran);
                var veiculo = detran.ExtratosInfracoesLevelDetail.Sdtveiculocompleto.SdtDetranConsultarVeiculo;

                if (Denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = Denatran.Placa,
                        PlacaLetras = Denatran.PlacaLetras,
                        PlacaNumeros = Denatran.PlacaNumeros,
                        Renavam = Renavam,
                        MarcaModelo = detran.VeiculoExtratoLevelDetail.Modelo,
                        Cor = veiculo["cor"],
                        Municipio = veiculo["municipioEmplacamento"],
                        Estado = "PR",
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    Denatran.Renavam = Renavam;
                    Denatran.MarcaModelo = detran.VeiculoExtratoLevelDetail.Modelo;
                    Denatran.Cor = veiculo["cor"];
                    Denatran.Municipio = veiculo["municipioEmplacamento"];
                    Denatran.Estado = "PR";
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "PR")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(AbrirInformacoesAdicionaisPage);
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
