/*
 * Queries RR by plate and Renavam, builds the result fields from the answer, copies brand/model,
 * color and city from its DadosVeiculo part, and stores all of it in Settings before opening the
 * result page.
 */
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RRConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            // Nothing is sent when the form is invalid.
            if (!await IsFormValid())
                return;

            await ExecutaComAvisosAsync(Services.Consultas.RR.Server, async () =>
            {
                var detran = await Services.Consultas.RR.ConsultaVeiculoAsync(Denatran.Placa, Renavam);
                // The fields are built from the whole answer before DadosVeiculo is read.
                var campos = Services.Resultados.RR.MontaResultado(detran);
                var veiculo = detran.DadosVeiculo;

                var denatran = Denatran.ParaConsulta();

                denatran.Renavam = Renavam;
                // Each text is trimmed and upper-cased, so " gol " becomes "GOL"; a null value
                // would throw.
                denatran.MarcaModelo = veiculo.DescricaoMarcaModelo.Trim().ToUpper();
                denatran.Cor = veiculo.DescricaoCor.Trim().ToUpper();
                denatran.Municipio = veiculo.NomeMunicipio.Trim().ToUpper();
                denatran.Estado = "RR";
                denatran.TargetType = ViewFullName;

                Settings.ConsultaSinesp = denatran;

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "RR")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(OpenInformacoesAdicionaisPage);
            });
        }
    }
}
