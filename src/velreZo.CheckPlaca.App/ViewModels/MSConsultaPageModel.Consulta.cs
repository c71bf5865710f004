// Placeholder: replaced by the MS consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class MSConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			throw new NotImplementedException();
		}
	}
}
