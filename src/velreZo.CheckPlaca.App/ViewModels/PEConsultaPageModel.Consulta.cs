// Placeholder: replaced by the PE consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class PEConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			throw new NotImplementedException();
		}
	}
}
