// Placeholder: replaced by the RS consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RSConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            throw new NotImplementedException();
        }
    }
}
