/*
 * Sends plate, Renavam and captcha text to PI, joins the fields of two calls, stores them in
 * Settings and pushes the result page.
 */
using System;
using System.Threading.Tasks;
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

			await ExecutaComAvisosAsync(PI.Server, async () =>
			{
				// The plate is sent as letters plus digits with no separator, so "ABC" and "1234"
				// give "ABC1234".
				var campos = await PI.ExecutaConsulta1Async(Denatran.PlacaLetras + Denatran.PlacaNumeros, Renavam, CaptchaTexto);
				// The second call starts only after the first has finished, and its fields go
				// after the first call's.
				campos.AddRange(await PI.ExecutaConsulta2Async());

				var denatran = Denatran.ParaConsulta();

				denatran.Renavam = Renavam;
				denatran.Estado = "PI";
				denatran.TargetType = ViewFullName;

				Settings.ConsultaSinesp = denatran;

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "PI")
				{
					Campos = campos,
					DataHoraConsulta = DateTime.UtcNow
				};

				Device.BeginInvokeOnMainThread(async () =>
				{
					await Navigation.PushAsync(new Views.InformacoesAdicionaisPage());
				});
			});
		}
	}
}
