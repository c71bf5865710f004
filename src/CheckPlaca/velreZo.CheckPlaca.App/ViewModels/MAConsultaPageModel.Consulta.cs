using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services.Consultas;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class MAConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
                return;

            try
            {
                await VerificaConexaoDisponivelAsync(MA.Server);

                Busy.BusyMessage = "Consultando ...";
                Busy.IsBusy = true;

                var detran = await MA.ExecutaConsultaAsync(Denatran.Placa, Renavam);

                var campos = Services.Resultados.MA.MontaResultado(detran);

                if (Denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran
                    {
                        Placa = Denatran.Placa,
                        PlacaLetras = Denatran.PlacaLetras,
                        PlacaNumeros = Denatran.PlacaNumeros,
                        Renavam = Renavam,
                        MarcaModelo = detran.Marca.Trim().ToUpper(),
                        Cor = detran.Cor.Trim().ToUpper(),
                        Municipio = detran.Municipio.Trim().ToUpper(),
                        Estado = "MA",
                        TargetType = ViewFullName
                    };
                }
                else
                {
                    Denatran.Renavam = Renavam;
                    Denatran.MarcaModelo = detran.Marca.Trim().ToUpper();
                    Denatran.Cor = detran.Cor.Trim().ToUpper();
                    Denatran.Municipio = detran.Municipio.Trim().ToUpper();
                    Denatran.Estado = "MA";
                    Denatran.TargetType = ViewFullName;

                    Settings.ConsultaSinesp = Denatran;
                }

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MA")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(GoToInformacoesAdicionais);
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
