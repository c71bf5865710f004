/*
 * Queries PR by plate and Renavam, takes model, color and city from two parts of the answer, and
 * stores them with the result fields in Settings before opening the result page.
 */
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class PRConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            if (!await IsFormValid())
                return;

            await ExecutaComAvisosAsync(Services.Consultas.PR.Server, async () =>
            {
                // Letters and digits are joined with no separator, so "ABC" and "1234" become
                // "ABC1234".
                var detran = await Services.Consultas.PR.ExecutaConsultaAsync(Denatran.PlacaLetras + Denatran.PlacaNumeros, Renavam);

                var campos = Services.Resultados.PR.MontaResultado(detran);
                // Color and city are read by string key from this nested record; the model comes
                // from VeiculoExtratoLevelDetail instead.
                var veiculo = detran.ExtratosInfracoesLevelDetail.Sdtveiculocompleto.SdtDetranConsultarVeiculo;

                var denatran = Denatran.ParaConsulta();

                denatran.Renavam = Renavam;
                // These three values are stored as returned, without trimming or upper-casing.
                denatran.MarcaModelo = detran.VeiculoExtratoLevelDetail.Modelo;
                denatran.Cor = veiculo["cor"];
                denatran.Municipio = veiculo["municipioEmplacamento"];
                denatran.Estado = "PR";
                denatran.TargetType = ViewFullName;

                Settings.ConsultaSinesp = denatran;

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "PR")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(AbrirInformacoesAdicionaisPage);
            });
        }
    }
}
