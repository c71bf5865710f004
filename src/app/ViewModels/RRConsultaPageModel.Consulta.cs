// Placeholder: replaced by the RR consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RRConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            throw new NotImplementedException();
        }
    }
}
