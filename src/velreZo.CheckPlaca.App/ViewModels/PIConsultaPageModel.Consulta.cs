using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services.Consultas;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class PIConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			if (!await IsFormValid())
				return;

			try
			{
				await VerificaConexaoDisponivelAsync(PI.Server);

				Busy.BusyMessage = "Consultando ...";
				Busy.IsBusy = true;

				var campos = await PI.ExecutaConsulta1Async(Denatran.PlacaLetras + Denatran.PlacaNumeros, Renavam, CaptchaTexto);
				campos.AddRange(await PI.ExecutaConsulta2Async());

				if (Denatran.Municipio == null)
				{
					Settings.ConsultaSinesp = new Denatran
					{
						Placa = Denatran.Placa,
						PlacaLetras = Denatran.PlacaLetras,
						PlacaNumeros = Denatran.PlacaNumeros,
						Renavam = Renavam,
						Estado = "PI",
						TargetType = ViewFullName
					};
				}
				else
				{
					Denatran.Renavam = Renavam;
					Denatran.Estado = "PI";
					Denatran.TargetType = ViewFullName;

					Settings.ConsultaSinesp = Denatran;
				}

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "PI")
				{
					Campos = campos,
					DataHoraConsulta = DateTime.UtcNow
				};

				Device.BeginInvokeOnMainThread(async () =>
				{
					await Navigation.PushAsync(new Views.InformacoesAdicionaisPage());
				});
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
