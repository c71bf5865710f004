// Placeholder: replaced by the MT consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.ViewModels
{
	public partial class MTConsultaPageModel
	{
		private async Task ConsultarAsync()
		{
			throw new NotImplementedException();
		}
	}
}
