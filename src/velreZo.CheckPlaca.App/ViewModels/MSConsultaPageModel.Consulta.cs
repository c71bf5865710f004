using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services.Consultas;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class MSConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			if (!await IsFormValid())
				return;

			try
			{
				await VerificaConexaoDisponivelAsync(MS.Server);

				Busy.BusyMessage = "Consultando ...";
				Busy.IsBusy = true;

				var (debitos, multas) = await MS.ExecutaConsultaAsync(Denatran.Placa, Renavam);

				var (campos, veiculo) = Services.Resultados.MS.MontaResultado(Denatran.Placa, Renavam, debitos, multas);

				if (Denatran.Municipio == null)
				{
					Settings.ConsultaSinesp = new Denatran
					{
						Placa = Denatran.Placa,
						PlacaLetras = Denatran.PlacaLetras,
						PlacaNumeros = Denatran.PlacaNumeros,
						Renavam = Renavam,
						MarcaModelo = veiculo.MarcaModelo,
						Cor = veiculo.Cor,
						Municipio = veiculo.Municipio,
						Estado = "MS",
						TargetType = ViewFullName
					};
				}
				else
				{
					Denatran.Renavam = Renavam;
					Denatran.MarcaModelo = veiculo.MarcaModelo;
					Denatran.Cor = veiculo.Cor;
					Denatran.Municipio = veiculo.Municipio;
					Denatran.Estado = "MS";
					Denatran.TargetType = ViewFullName;

					Settings.ConsultaSinesp = Denatran;
				}

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MS")
				{
					Campos = campos,
					DataHoraConsulta = DateTime.UtcNow
				};

				Device.BeginInvokeOnMainThread(AbrirInformacoesAdicionaisPage);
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
