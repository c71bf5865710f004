using System;
using System.Net;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class MGConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (ExibirRenavam && !await IsFormValid())
                return;

            try
            {
                await VerificaConexaoDisponivelAsync(Services.Consultas.MG.Server);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                var (campos, veiculo) = await Services.Consultas.MG.ConsultaVeiculoAsync(Denatran.Placa, ExibirChassi, ExibirChassi ? Chassi : Renavam);

                if (Denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = Denatran.Placa,
                        PlacaLetras = Denatran.PlacaLetras,
                        PlacaNumeros = Denatran.PlacaNumeros,
                        Renavam = veiculo.renavam,
                        ChassiCompleto = veiculo.chassi,
                        TipoPesquisaSelecionado = TipoConsultaSelecionado,
                        MarcaModelo = veiculo.marca_modelo.Trim().ToUpper(),
                        Cor = veiculo.cor.Trim().ToUpper(),
                        Municipio = veiculo.municipio.Trim().ToUpper(),
                        Estado = "MG",
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    Denatran.Renavam = veiculo.renavam;
                    Denatran.ChassiCompleto = veiculo.chassi;
                    Denatran.TipoPesquisaSelecionado = TipoConsultaSelecionado;
                    Denatran.MarcaModelo = veiculo.marca_modelo.Trim().ToUpper();
                    Denatran.Cor = veiculo.cor.Trim().ToUpper();
                    Denatran.Municipio = veiculo.municipio.Trim().ToUpper();
                    Denatran.Estado = "MG";
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MG")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(GoToInformacoesAdicionais);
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
