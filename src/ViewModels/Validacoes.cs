/*
 * Provides static input checks that the lookup page models call before contacting a service. On
 * failure each check shows its own alert on the current main page and returns false; otherwise it
 * returns true. Callers therefore only need to stop when the result is false.
 */
namespace velreZo.CheckPlaca.App.ViewModels
{
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public static class Validacoes
    {
        public static async Task<bool> ValidarRenavamAsync(string renavam)
        {
            if (string.IsNullOrWhiteSpace(renavam))
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "Renavam não informado.", "OK");
                return false;
            }

            // Examples: "12345678" fails because it is shorter than 9, and "111111111" fails
            // because it is in the repeated-digit list. "123456789" passes, and "1111111111" also
            // passes because Contains needs an exact match.
            if (renavam.Length < 9 || new[] { "111111111", "222222222", "333333333", "444444444", "555555555", "666666666", "777777777", "888888888", "999999999", "000000000" }.Contains(renavam))
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "Renavam inválido.", "OK");
                return false;
            }

            return true;
        }

        public static async Task<bool> ValidarCaptchaAsync(string captcha)
        {
            if (string.IsNullOrWhiteSpace(captcha))
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "Captcha não informado.", "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only blank input is rejected here; the CPF/CNPJ format is not checked.
        /// </summary>
        public static async Task<bool> ValidarCpfCnpjAsync(string cpfCnpj)
        {
            if (string.IsNullOrWhiteSpace(cpfCnpj))
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "CPF/CNPJ não informado.", "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only blank input is rejected; the content of the security code is not checked.
        /// </summary>
        public static async Task<bool> ValidarCdSegurancaAsync(string cdSeguranca)
        {
            if (string.IsNullOrWhiteSpace(cdSeguranca))
            {
                await Application.Current.MainPage.DisplayAlert("Ooops!", "Código de segurança não informado.", "OK");
                return false;
            }

            return true;
        }
    }
}
