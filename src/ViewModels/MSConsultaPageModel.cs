/*
 * Backs a query screen where the user enters a RENAVAM, starting from the stored Denatran record
 * in Settings.ConsultaSinesp, and ConsultarCommand starts the query. The PropertyChanged attribute
 * makes each auto-property raise change notifications, so bound controls refresh when a value is
 * set.
 */
using PropertyChanged;
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Services.Consultas;
using velreZo.CheckPlaca.App.Views;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	[AddINotifyPropertyChangedInterface]
	public partial class MSConsultaPageModel : BasePageModel
	{

		public string Renavam { get; set; }

		public Denatran Denatran { get; set; }

		public MSConsultaPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
		{
			Denatran = Settings.ConsultaSinesp;
			// The string is copied once, so later edits to Renavam leave Denatran.Renavam
			// unchanged.
			Renavam = Denatran.Renavam;
		}

		public Command ConsultarCommand
		{
			get
			{
				return new Command(async () => { await ConsultarAsync(); });
			}
		}

		async Task<bool> IsFormValid()
		{
            if (!await Validacoes.ValidarRenavamAsync(Renavam))
				return false;
			return true;
		}

		async void AbrirInformacoesAdicionaisPage()
		{
			await Navigation.PushAsync(new InformacoesAdicionaisPage());
		}
	}
}
