/*
 * Looks up an MS vehicle's debts and fines by plate and Renavam, builds the result fields and
 * vehicle data from them, and saves both in Settings before opening the result page.
 */
using System;
using System.Threading.Tasks;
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
			// An invalid form stops here, before any request.
			if (!await IsFormValid())
				return;

			await ExecutaComAvisosAsync(MS.Server, async () =>
			{
				var (debitos, multas) = await MS.ExecutaConsultaAsync(Denatran.Placa, Renavam);

				// Services.Resultados.MS builds the fields and the vehicle from the two lists; the
				// vehicle's values are stored below unchanged, without trimming.
				var (campos, veiculo) = Services.Resultados.MS.MontaResultado(Denatran.Placa, Renavam, debitos, multas);

				var denatran = Denatran.ParaConsulta();

				denatran.Renavam = Renavam;
				denatran.MarcaModelo = veiculo.MarcaModelo;
				denatran.Cor = veiculo.Cor;
				denatran.Municipio = veiculo.Municipio;
				denatran.Estado = "MS";
				denatran.TargetType = ViewFullName;

				Settings.ConsultaSinesp = denatran;

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MS")
				{
					Campos = campos,
					DataHoraConsulta = DateTime.UtcNow
				};

				Device.BeginInvokeOnMainThread(AbrirInformacoesAdicionaisPage);
			});
		}
	}
}
