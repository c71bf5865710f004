// Placeholder: replaced by the MG consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class MGConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            throw new NotImplementedException();
        }
    }
}
