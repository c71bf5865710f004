/*
 * Runs a vehicle lookup for the plate and Renavam stored in Settings.ConsultaSinesp. The lookup
 * page is shown in a web view, cut down to its captcha form, and its submit button is taken over.
 * Injected script sends the page cookies and the captcha response back through two local
 * callbacks. The captcha callback repeats the query itself with Flurl, decodes the returned HTML
 * and passes it to SC.MontaResultado. The request copies this.cookie, so the cookie callback must
 * fire before the captcha one. Results are saved to Settings and the page pushes
 * InformacoesAdicionaisPage.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services.Resultados;
using velreZo.CheckPlaca.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCConsultaPage2 : CustomContentPage
    {
        /// <summary>
        /// Raw document.cookie string from the page, set by the cookie callback and split into
        /// name=value pairs when the query is sent.
        /// </summary>
        string cookie;
        string captcha;

        public SCConsultaPage2()
        {
            InitializeComponent();

            var vm = new SCConsultaPageModel2(Navigation, GetType().FullName);
            BindingContext = vm;

            SetBackButton();

            // Hidden until Webview_OnNavigationCompleted has restyled the page, so the unmodified
            // layout is not shown.
            webview.IsVisible = false;

            var denatran = Settings.ConsultaSinesp;

            webview.Source = $"https://consultas.detrannet.sc.gov.br/servicos/consultaveiculo.asp?placa={denatran.Placa}&renavam={denatran.Renavam}";
            webview.AddLocalCallback("cookie", (str) => cookie = str);
            // Runs when the injected submit handler finds a non-empty captcha response. UI changes
            // go through Device.BeginInvokeOnMainThread, so the callback does not have to arrive
            // on the UI thread.
            webview.AddLocalCallback("captcha", async (str) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    webview.IsVisible = false;
                    label.IsVisible = false;
                    vm.Busy.IsBusy = true;
                });

                captcha = str;

                // Same address and parameters the web view loaded, plus modo=C and the captcha
                // token; the navigation handler injects nothing into pages whose source contains
                // modo=C.
                var requisicao = "https://consultas.detrannet.sc.gov.br/servicos/consultaveiculo.asp"
                    .SetQueryParam("placa", denatran.Placa)
                    .SetQueryParam("renavam", denatran.Renavam)
                    .SetQueryParam("modo", "C")
                    .SetQueryParam("g-recaptcha-response", captcha)
                    .EnableCookies();

                // Copies each browser cookie into the request. Each pair is split only at its
                // first '=', so "a=1; b=x=y" gives a=1 and b=x=y, with surrounding spaces trimmed.
                foreach (var cookie in this.cookie.Split(new[] { ';' },  StringSplitOptions.RemoveEmptyEntries))
                {
                    var comps = cookie.Split(new[] { '=' }, 2);
                   
                    requisicao = requisicao.WithCookie(comps[0].Trim(), comps[1].Trim());
                }

                byte[] bytes;

                try
                {
                    // A 302 reply is accepted as a normal response rather than an error. Any
                    // exception instead restores the form and the message so the user can retry.
                    bytes = await requisicao.AllowHttpStatus("302").GetBytesAsync();
                }
                catch
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        vm.Busy.IsBusy = false;
                        label.IsVisible = true;
                        webview.IsVisible = true;
                    });

                    await DisplayAlert("Ooops!", "Ocorreu um erro ao executar a consulta." + Environment.NewLine + "Por favor, verifique os dados e tente novamente.", "OK");

                    return;
                }

                // The bytes are read as ISO-8859-1 and HTML entities are then decoded, so the
                // accented text searched below can match.
                var decodeStr = WebUtility.HtmlDecode(Encoding.GetEncoding("ISO-8859-1").GetString(bytes));

                // This message means the service has no record, so the user is sent back to the
                // previous page.
                if (decodeStr.Contains("Placa/Renavam sem informações em Santa Catarina!"))
                {
                    await DisplayAlert("Ooops!", "Placa/Renavam sem informações em Santa Catarina!", "OK");

                    Device.BeginInvokeOnMainThread(async () => await Navigation.PopAsync());

                    return;
                }

                var (campos, veiculo) = SC.MontaResultado(decodeStr);

                // If the stored lookup has no municipality, a new record is built from the parsed
                // vehicle data. Otherwise the existing record is kept and only tagged with this
                // page's type.
                if (denatran.Municipio == null)
                {
                    Settings.ConsultaSinesp = new Denatran()
                    {
                        Placa = denatran.Placa,
                        PlacaLetras = denatran.PlacaLetras,
                        PlacaNumeros = denatran.PlacaNumeros,
                        Renavam = denatran.Renavam,
                        Estado = "SC",
                        MarcaModelo = veiculo.MarcaModelo,
                        Municipio = veiculo.Municipio,
                        Cor = veiculo.Cor,
                        AnoFabricacaoModelo = veiculo.AnoFabricacaoModelo,
                        TargetType = GetType().FullName
                    };
                }
                else
                {
                    denatran.TargetType = GetType().FullName;
                    
                    Settings.ConsultaSinesp = denatran;
                }

                // Parsed fields and the UTC query time are stored for InformacoesAdicionaisPage,
                // which is pushed next.
                Settings.InformacoesAdicionais = new ResultadoConsulta(denatran.Placa, "SC")
                {
                    Campos = campos,
                    DataHoraConsulta = DateTime.UtcNow
                };

                Device.BeginInvokeOnMainThread(async () => await Navigation.PushAsync(new InformacoesAdicionaisPage()));
            });
        }
        /// <summary>
        /// Injects script only into the form page and skips any source containing modo=C. It hides
        /// the first table, the info box and two form rows, and turns Submit into a plain button.
        /// Clicking it calls the captcha callback only when a response exists. The current cookies
        /// are sent to the cookie callback.
        /// </summary>
        private void Webview_OnNavigationCompleted(object sender, string e)
        {
            if (webview.Source.Contains("consultaveiculo.asp") && !webview.Source.Contains("modo=C"))
            {
                webview.InjectJavascriptAsync("document.getElementById('barra_sc').style.display = 'none';");
                webview.InjectJavascriptAsync("document.getElementsByTagName('table')[0].style.display = 'none';");
                webview.InjectJavascriptAsync("document.getElementsByClassName('info')[0].style.display = 'none';");
                webview.InjectJavascriptAsync("document.getElementsByTagName('fieldset')[0].style.border = 0;");
                webview.InjectJavascriptAsync("document.getElementsByTagName('fieldset')[0].style.boxShadow = 'none';");
                webview.InjectJavascriptAsync("document.querySelector('#principal > form > table.tabela > tbody > tr:nth-child(3) > td > fieldset > table > tbody > tr:nth-child(1)').style.display = 'none';");
                webview.InjectJavascriptAsync("document.querySelector('#principal > form > table.tabela > tbody > tr:nth-child(3) > td > fieldset > table > tbody > tr:nth-child(2)').style.display = 'none';");
                webview.InjectJavascriptAsync("document.querySelector('#principal > form > table.tabela > tbody > tr:nth-child(3) > td > fieldset > table > tbody > tr:nth-child(5)').align = 'center'");
                webview.InjectJavascriptAsync("document.getElementsByName('Submit')[0].type = 'button';");
                webview.InjectJavascriptAsync("document.getElementsByName('Submit')[0].onclick = function () { if (document.getElementById('g-recaptcha-response').value != '') { captcha(document.getElementById('g-recaptcha-response').value); } };");
                webview.InjectJavascriptAsync("cookie(document.cookie);");

                // The web view is revealed two seconds after injection, not at once.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));

                    webview.IsVisible = true;
                });
            }
        }
    }
}
