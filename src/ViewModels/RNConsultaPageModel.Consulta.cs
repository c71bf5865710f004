/*
 * Fetches the RN answer by plate and Renavam, parses it into result fields and vehicle data, and
 * stores these in Settings before opening the result page.
 */
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RNConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            // An invalid form returns before any request is made.
            if (!await IsFormValid())
                return;

            await ExecutaComAvisosAsync(Services.Consultas.RN.Server, async () =>
            {
                var pagina = await Services.Consultas.RN.ExecutaConsultaAsync(Denatran.Placa, Renavam);

                // One MontaResultado call yields both the displayed fields and the vehicle values
                // copied below.
                var (campos, veiculo) = Services.Resultados.RN.MontaResultado(pagina);

                var denatran = Denatran.ParaConsulta();

                denatran.Renavam = Renavam;
                denatran.MarcaModelo = veiculo.MarcaModelo;
                // RN also fills AnoFabricacaoModelo; all values are stored as parsed, without
                // trimming.
                denatran.AnoFabricacaoModelo = veiculo.AnoFabricacaoModelo;
                denatran.Cor = veiculo.Cor;
                denatran.Municipio = veiculo.Municipio;
                denatran.Estado = "RN";
                denatran.TargetType = ViewFullName;

                Settings.ConsultaSinesp = denatran;

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "RN")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                // Navigation is queued on the UI thread once both Settings values are written.
                Device.BeginInvokeOnMainThread(OpenInformacoesAdicionaisPage);
            });
        }
    }
}
