using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services.Consultas;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class MTConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			if (!await IsFormValid())
				return;

			try
			{
				await VerificaConexaoDisponivelAsync(MT.Server);

				Busy.BusyMessage = "Consultando ...";
				Busy.IsBusy = true;

				var detran = await MT.ExecutaConsultaAsync(Denatran.Placa, Renavam);

				var campos = Services.Resultados.MT.MontaResultado(detran);

				if (Denatran.Municipio == null)
				{
					Settings.ConsultaSinesp = new Denatran
					{
						Placa = Denatran.Placa,
						PlacaLetras = Denatran.PlacaLetras,
						PlacaNumeros = Denatran.PlacaNumeros,
						Renavam = Renavam,
						MarcaModelo = detran.Marca.Trim().ToUpper(),
						Municipio = detran.CidadeEmplacamento.Trim().ToUpper(),
						Estado = "MT",
						TargetType = ViewFullName
					};
				}
				else
				{
					Denatran.Renavam = Renavam;
					Denatran.MarcaModelo = detran.Marca.Trim().ToUpper();
					Denatran.Municipio = detran.CidadeEmplacamento.Trim().ToUpper();
					Denatran.Estado = "MT";
					Denatran.TargetType = ViewFullName;

					Settings.ConsultaSinesp = Denatran;
				}

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MT")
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
