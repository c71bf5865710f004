/*
 * Queries RS by plate and Renavam, builds result fields from the answer, and stores them with the
 * brand and registration city in Settings before opening the result page.
 */
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services.Consultas;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RSConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
                return;

            await ExecutaComAvisosAsync(RS.Server, async () =>
            {
                var detran = await RS.ExecutaConsultaAsync(Denatran.Placa, Renavam);

                var campos = Services.Resultados.RS.MontaResultado(detran);

                var denatran = Denatran.ParaConsulta();

                denatran.Renavam = Renavam;
                // Both values are trimmed and upper-cased and must not be null; RS sets no color.
                denatran.MarcaModelo = detran.Veiculo.Marca.Trim().ToUpper();
                denatran.Municipio = detran.Veiculo.MunEmplac.Trim().ToUpper();
                denatran.Estado = "RS";
                denatran.TargetType = ViewFullName;

                Settings.ConsultaSinesp = denatran;

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "RS")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                // The page opens via the UI thread after both Settings values are set, and this
                // call returns without waiting.
                Device.BeginInvokeOnMainThread(OpenInformacoesAdicionaisPage);
            });
        }
    }
}
