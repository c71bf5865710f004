/*
 * Drives a query screen that needs a RENAVAM and a typed captcha answer.
 * AtualizarCaptchaImageCommand fetches the image bytes through PI.CarregaCaptchaAsync and shows
 * them, and the shared Busy flag stops loads from overlapping. IsFormValid checks the RENAVAM
 * before the captcha text.
 */
using PropertyChanged;
using System;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Services.Consultas;
using velreZo.CheckPlaca.App.Views;
using System.IO;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
	[AddINotifyPropertyChangedInterface]
	public partial class PIConsultaPageModel : BasePageModel
	{
		public string Renavam { get; set; }

		public ImageSource CaptchaImage { get; set; }

		public string CaptchaTexto { get; set; }

		public Denatran Denatran { get; set; }

		public PIConsultaPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
		{
            Denatran = Helpers.Settings.ConsultaSinesp;
            Renavam = Denatran.Renavam;
		}

        public Command AtualizarCaptchaImageCommand
		{
            get { return new Command(async () => { await AtualizarCaptchaImageAsync(); }); }
		}

		async Task AtualizarCaptchaImageAsync()
		{
			// This return comes before the try block, so an early exit does not clear a flag that
			// another operation still holds.
			if (Busy.IsBusy) return;

			try
			{
				Busy.BusyMessage = "Carregando imagem...";
				Busy.IsBusy = true;

				// The old answer belonged to the previous image, so it is cleared before the new
				// image is requested.
				CaptchaTexto = null;

				var buffer = await PI.CarregaCaptchaAsync();

				// The factory opens a fresh MemoryStream on every read, so the same bytes can be
				// decoded more than once.
				CaptchaImage = ImageSource.FromStream(() => new MemoryStream(buffer));

				if (Settings.ShowDicaCaptcha)
				{
					await Application.Current.MainPage.DisplayAlert("DICA", "Toque na imagem para alterá-la.", "OK");
					// The flag is cleared only after the alert closes, so the tip shows on the
					// first successful load.
					Settings.ShowDicaCaptcha = false;
				}
			}
			catch (Exception ex)
			{
				await Application.Current.MainPage.DisplayAlert("Ooops!", ex.Message, "OK");
			}
			finally
			{
				Busy.IsBusy = false;
			}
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

            if (!await Validacoes.ValidarCaptchaAsync(CaptchaTexto))
                return false;
            
			return true;
		}
	}
}
