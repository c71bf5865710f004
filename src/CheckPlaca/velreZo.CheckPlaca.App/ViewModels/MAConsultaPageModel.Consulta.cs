// Placeholder: replaced by the MA consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class MAConsultaPageModel
    {
        private async Task ConsultarAsync()
        {
            throw new NotImplementedException();
        }
    }
}
