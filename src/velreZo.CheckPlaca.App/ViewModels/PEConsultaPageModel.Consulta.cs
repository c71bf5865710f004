using System;
using System.Net;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class PEConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			try
			{
				await VerificaConexaoDisponivelAsync(Services.Consultas.PE.Server);

				Busy.BusyMessage = "Consultando ...";
				Busy.IsBusy = true;

				var detran = await Services.Consultas.PE.ConsultaVeiculoDadosAsync(Denatran.Placa);
				var campos = Services.Resultados.PE.MontaResultado(detran, Denatran.Placa);
				var veiculo = detran.ConsultaVeiculoDadosResult[0];

				if (Denatran.Municipio == null)
				{
					Settings.ConsultaSinesp = new Denatran
					{
						Placa = Denatran.Placa,
						PlacaLetras = Denatran.PlacaLetras,
						PlacaNumeros = Denatran.PlacaNumeros,
						Renavam = Denatran.Renavam,
						MarcaModelo = veiculo.SMarcaVeiculo.Trim().ToUpper(),
						Cor = veiculo.SCorVeiculo.Trim().ToUpper(),
						Estado = "PE",
						TargetType = ViewFullName
					};
				}
				else
				{
					Denatran.MarcaModelo = veiculo.SMarcaVeiculo.Trim().ToUpper();
					Denatran.Cor = veiculo.SCorVeiculo.Trim().ToUpper();
					Denatran.Estado = "PE";
					Denatran.TargetType = ViewFullName;

					Settings.ConsultaSinesp = Denatran;
				}

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "PE")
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
