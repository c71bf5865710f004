// Stand-in for Xam.Plugin.WebView's FormsWebView (not the real plug-in; a browser is not rebuilt): Source loads the page
// (through CHECKPLACA_SERVIDOR when set), keeps its cookies, shows its text, fields and buttons as plain controls and
// raises OnNavigationCompleted. No JavaScript runs: a script `f(document.cookie)` calls the local callback f at once,
// a script setting a button's onclick to call f(document.getElementById('id').value) makes that button call f with
// the field's text (when not empty); any other script (styling) has no effect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public class FormsWebView : ContentView
    {
        static readonly CookieContainer cookies = new CookieContainer();
        static readonly HttpClient cliente = new HttpClient(new HttpClientHandler { CookieContainer = cookies });
        readonly Dictionary<string, Action<string>> callbacks = new Dictionary<string, Action<string>>();
        readonly Dictionary<string, View> elementos = new Dictionary<string, View>();
        string source;
        Uri endereco;

        public event EventHandler<string> OnNavigationCompleted;

        public string Source { get => source; set { source = value; Carregar(); } }

        public void AddLocalCallback(string functionName, Action<string> action) => callbacks[functionName] = action;

        public Task<string> InjectJavascriptAsync(string js)
        {
            var m = Regex.Match(js, @"^\s*(\w+)\(document\.cookie\);?\s*$");
            if (m.Success && callbacks.TryGetValue(m.Groups[1].Value, out var f))
                f(string.Join("; ", cookies.GetCookies(endereco).Cast<Cookie>().Where(c => !c.HttpOnly)));
            m = Regex.Match(js, @"getElementsByName\('([^']+)'\)\[0\]\.onclick\s*=.*\b(\w+)\(document\.getElementById\('([^']+)'\)\.value\)");
            if (m.Success && callbacks.TryGetValue(m.Groups[2].Value, out f) && elementos.TryGetValue(m.Groups[1].Value, out var botao)
                && elementos.TryGetValue(m.Groups[3].Value, out var campo) && botao is Button b && campo is InputView c)
                b.Clicked += (s, e) => { if (!string.IsNullOrEmpty(c.Text)) f(c.Text); };
            return Task.FromResult<string>(null);
        }

        async void Carregar()
        {
            var uri = new Uri(source);
            var servidor = Environment.GetEnvironmentVariable("CHECKPLACA_SERVIDOR");
            endereco = string.IsNullOrWhiteSpace(servidor) ? uri : new Uri($"{servidor.TrimEnd('/')}/{uri.Host}{uri.PathAndQuery}");
            string html;
            try { html = await cliente.GetStringAsync(endereco); }
            catch (Exception e) { html = "Página indisponível: " + e.Message; }
            Mostrar(html);
            OnNavigationCompleted?.Invoke(this, source);
        }

        // The page's text, line by line, and its fields (placeholder = name) and buttons, in page order.
        void Mostrar(string html)
        {
            const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            string Atributo(string tag, string nome) => WebUtility.HtmlDecode(Regex.Match(tag, $@"\b{nome}\s*=\s*""([^""]*)""", I).Groups[1].Value);
            var pagina = new StackLayout();
            elementos.Clear();
            html = Regex.Replace(html, @"<(head|script|style)\b.*?</\1>", "", I);
            foreach (var parte in Regex.Split(Regex.Replace(html, @"<(br|p|div|tr|table|fieldset)\b", "\n$0", I), @"(<(?:input|textarea)\b[^>]*>)", I))
            {
                if (!Regex.IsMatch(parte, @"^<(input|textarea)\b", I))
                {
                    foreach (var linha in WebUtility.HtmlDecode(Regex.Replace(parte, "<[^>]*>", " ")).Split('\n'))
                        if (Regex.Replace(linha, @"\s+", " ").Trim() is var texto && texto.Length > 0) pagina.Children.Add(new Label { Text = texto });
                    continue;
                }
                var tipo = Atributo(parte, "type").ToLowerInvariant();
                if (tipo == "hidden") continue;
                View v = tipo == "submit" || tipo == "button"
                    ? new Button { Text = Atributo(parte, "value") }
                    : (View)new Entry { Placeholder = Atributo(parte, "name"), Text = Atributo(parte, "value") };
                foreach (var chave in new[] { Atributo(parte, "name"), Atributo(parte, "id") }) if (chave.Length > 0) elementos[chave] = v;
                pagina.Children.Add(v);
            }
            Content = pagina;
        }
    }
}
