/*
 * Queries MT by plate and Renavam, turns the answer into result fields, and stores them with brand
 * and city in Settings before opening the result page.
 */
using System;
using System.Threading.Tasks;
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

			await ExecutaComAvisosAsync(MT.Server, async () =>
			{
				var detran = await MT.ExecutaConsultaAsync(Denatran.Placa, Renavam);

				var campos = Services.Resultados.MT.MontaResultado(detran);

				var denatran = Denatran.ParaConsulta();

				denatran.Renavam = Renavam;
				// Trim and ToUpper need non-null Marca and CidadeEmplacamento; no color is set for
				// MT.
				denatran.MarcaModelo = detran.Marca.Trim().ToUpper();
				denatran.Municipio = detran.CidadeEmplacamento.Trim().ToUpper();
				denatran.Estado = "MT";
				denatran.TargetType = ViewFullName;

				Settings.ConsultaSinesp = denatran;

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MT")
				{
					Campos = campos,
					DataHoraConsulta = DateTime.UtcNow
				};

				// Navigation is queued on the UI thread after both Settings values are written.
				Device.BeginInvokeOnMainThread(AbrirInformacoesAdicionaisPage);
			});
		}
	}
}
