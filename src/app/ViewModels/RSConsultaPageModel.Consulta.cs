using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services.Consultas;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RSConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
                return;

            try
            {
                await VerificaConexaoDisponivelAsync(RS.Server);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                var detran = await RS.ExecutaConsultaAsync(Denatran.Placa, Renavam);

                var campos = Services.Resultados.RS.MontaResultado(detran);

                if (Denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = Denatran.Placa,
                        PlacaLetras = Denatran.PlacaLetras,
                        PlacaNumeros = Denatran.PlacaNumeros,
                        Renavam = Renavam,
                        MarcaModelo = detran.Veiculo.Marca.Trim().ToUpper(),
                        Municipio = detran.Veiculo.MunEmplac.Trim().ToUpper(),
                        Estado = "RS",
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    Denatran.Renavam = Renavam;
                    Denatran.MarcaModelo = detran.Veiculo.Marca.Trim().ToUpper();
                    Denatran.Municipio = detran.Veiculo.MunEmplac.Trim().ToUpper();
                    Denatran.Estado = "RS";
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "RS")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(OpenInformacoesAdicionaisPage);
            }
            catch (TaskCanceledException)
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
