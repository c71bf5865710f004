/*
 * Gives a query screen the stored Denatran record from Settings.ConsultaSinesp and exposes
 * ConsultarCommand to run the query. It keeps no RENAVAM field of its own.
 */
using System;
using PropertyChanged;
using velreZo.CheckPlaca.App.Services.Consultas;
using velreZo.CheckPlaca.App.Views;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	[AddINotifyPropertyChangedInterface]
	public partial class PEConsultaPageModel : BasePageModel
	{

        public Denatran Denatran { get; set; }

		public PEConsultaPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
		{
			Denatran = Settings.ConsultaSinesp;
		}

		public Command ConsultarCommand
		{
			get
			{
				// Each read of the property builds a new Command that wraps ConsultarAsync.
				return new Command(async () => { await ConsultarAsync(); });
			}
		}

        async void AbrirInformacoesAdicionaisPage()
		{
			await Navigation.PushAsync(new InformacoesAdicionaisPage());
		}
	}
}
