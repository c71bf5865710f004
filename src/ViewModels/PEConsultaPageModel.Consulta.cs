/*
 * Queries PE by plate alone, with no form check or Renavam, and stores brand, color and result
 * fields in Settings before opening the result page.
 */
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class PEConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			await ExecutaComAvisosAsync(Services.Consultas.PE.Server, async () =>
			{
				var detran = await Services.Consultas.PE.ConsultaVeiculoDadosAsync(Denatran.Placa);
				// MontaResultado receives the whole answer and the plate before the first record
				// is taken out.
				var campos = Services.Resultados.PE.MontaResultado(detran, Denatran.Placa);
				// Only the first record is used; an empty result throws here.
				var veiculo = detran.ConsultaVeiculoDadosResult[0];

				var denatran = Denatran.ParaConsulta();

				denatran.MarcaModelo = veiculo.SMarcaVeiculo.Trim().ToUpper();
				denatran.Cor = veiculo.SCorVeiculo.Trim().ToUpper();
				denatran.Estado = "PE";
				denatran.TargetType = ViewFullName;

				Settings.ConsultaSinesp = denatran;

				Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "PE")
				{
					Campos = campos,
					DataHoraConsulta = DateTime.UtcNow
				};

				Device.BeginInvokeOnMainThread(AbrirInformacoesAdicionaisPage);
			});
		}
	}
}
