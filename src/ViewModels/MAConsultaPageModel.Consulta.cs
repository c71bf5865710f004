/*
 * Once the form validates, runs the MA query for Denatran.Placa and the entered Renavam inside
 * ExecutaComAvisosAsync with the MA server. It builds the result fields, writes an updated
 * Denatran copy and the additional results into Settings, and then queues navigation.
 */
using System;
using System.Threading.Tasks;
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

            await ExecutaComAvisosAsync(MA.Server, async () =>
            {
                var detran = await MA.ExecutaConsultaAsync(Denatran.Placa, Renavam);

                var campos = Services.Resultados.MA.MontaResultado(detran);

                var denatran = Denatran.ParaConsulta();

                denatran.Renavam = Renavam;
                denatran.MarcaModelo = detran.Marca.Trim().ToUpper();
                denatran.Cor = detran.Cor.Trim().ToUpper();
                denatran.Municipio = detran.Municipio.Trim().ToUpper();
                denatran.Estado = "MA";
                denatran.TargetType = ViewFullName;

                Settings.ConsultaSinesp = denatran;

                // The results are keyed by the property Denatran.Placa rather than the local copy,
                // and stamped with UTC time.
                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MA")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                // Navigation is queued on the main thread after both Settings writes, so it runs
                // only once the results are stored.
                Device.BeginInvokeOnMainThread(GoToInformacoesAdicionais);
            });
        }
    }
}
