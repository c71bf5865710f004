// Placeholder: replaced by the PI consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class PIConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			throw new NotImplementedException();
		}
	}
}
