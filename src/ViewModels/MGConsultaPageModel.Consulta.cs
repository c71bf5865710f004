/*
 * Runs the MG lookup by plate with chassi or Renavam, stores the vehicle data and result fields in
 * Settings, then opens the additional-information page.
 */
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class MGConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            // Validation runs only while the Renavam field is shown; in chassi mode the request is
            // sent without it.
            if (ExibirRenavam && !await IsFormValid())
                return;

            await ExecutaComAvisosAsync(Services.Consultas.MG.Server, async () =>
            {
                // ExibirChassi picks the third argument: true sends Chassi, false sends Renavam.
                var (campos, veiculo) = await Services.Consultas.MG.ConsultaVeiculoAsync(Denatran.Placa, ExibirChassi, ExibirChassi ? Chassi : Renavam);

                var denatran = Denatran.ParaConsulta();

                // Renavam and chassi are taken from the service's answer, not from what was typed.
                denatran.Renavam = veiculo.renavam;
                denatran.ChassiCompleto = veiculo.chassi;
                denatran.TipoPesquisaSelecionado = TipoConsultaSelecionado;
                denatran.MarcaModelo = veiculo.marca_modelo.Trim().ToUpper();
                denatran.Cor = veiculo.cor.Trim().ToUpper();
                denatran.Municipio = veiculo.municipio.Trim().ToUpper();
                denatran.Estado = "MG";
                denatran.TargetType = ViewFullName;

                Settings.ConsultaSinesp = denatran;

                Settings.InformacoesAdicionais = new ResultadoConsulta(Denatran.Placa, "MG")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                // Queues navigation on the UI thread and returns at once; both Settings values are
                // already stored by then.
                Device.BeginInvokeOnMainThread(GoToInformacoesAdicionais);
            });
        }
    }
}
