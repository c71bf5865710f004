// Placeholder: replaced by the RN consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RNConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            throw new NotImplementedException();
        }
    }
}
