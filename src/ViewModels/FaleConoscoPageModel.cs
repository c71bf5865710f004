/*
 * Collects a message type and text from the contact page and opens the device's email composer
 * with them. TipoMensagemList supplies the choices, and TipoMensagem and Mensagem hold the user's
 * input through change-notifying setters. EnviarCommand runs EnviarAsync, which checks both fields
 * with an alert for each failure before sending.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Messaging;
using System.ComponentModel;
using System;
using velreZo.CheckPlaca.App.Helpers;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class FaleConoscoPageModel : BasePageModel, INotifyPropertyChanged
    {

        public string[] TipoMensagemList
        {
            get;
        } = new string[] { "Dúvida", "Erro", "Crítica", "Sugestão", "Elogio" };

        public FaleConoscoPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {

        }


        /// <summary>
        /// Each read builds a new Command around EnviarAsync.
        /// </summary>
        public Command EnviarCommand { get => new Command(async () => await EnviarAsync()); }

        public event PropertyChangedEventHandler PropertyChanged;



        private async Task EnviarAsync()
        {
            // The type is checked before the text, so with both empty the user sees only the type
            // alert.
            if (string.IsNullOrEmpty(TipoMensagem))
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "Selecione o tipo da mensagem.", "OK");
                return;
            }

            // Whitespace-only text is rejected here, while the type check above accepts it.
            if (string.IsNullOrWhiteSpace(Mensagem))
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "Informe a mensagem.", "OK");
                return;
            }

            var email = CrossMessaging.Current.EmailMessenger;
            // When the device cannot send email, the method ends without sending or alerting.
            if (email.CanSendEmail)
            {
                // The subject is the app name followed by the chosen type, for example "Check
                // Placa - Erro".
                email.SendEmail("contato@suporte.example", $"Check Placa - {TipoMensagem}", Mensagem);
            }
        }

        private string tipoMensagem;
        /// <summary>
        /// The ordinal comparison skips the notification when the same string is assigned again.
        /// </summary>
        public string TipoMensagem { get => tipoMensagem; set { if (string.Equals(tipoMensagem, value, StringComparison.Ordinal)) return; tipoMensagem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoMensagem))); } }
        private string mensagem;
        public string Mensagem { get => mensagem; set { if (string.Equals(mensagem, value, StringComparison.Ordinal)) return; mensagem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Mensagem))); } }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
