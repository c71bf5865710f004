using System;
using System.IO;
using System.Linq;
using velreZo.CheckPlaca.App;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Console;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CheckPlaca.Tests
{
    // The app as a user runs it: the console platform plays the phone, the stand-in DETRAN server answers for the states.
    public sealed class Aplicativo : IDisposable
    {
        /// <summary>
        /// Started on first use and shared by every instance for the whole run. Tests built with
        /// comServidor: false never start it.
        /// </summary>
        private static readonly Lazy<string> servidor = new Lazy<string>(() => Detran.Servidor.IniciarAsync().GetAwaiter().GetResult().endereco);

        private readonly StringWriter saida = new StringWriter();
        /// <summary>
        /// A new file for each instance keeps favourites from one test out of the next. Dispose
        /// deletes it.
        /// </summary>
        private readonly string preferencias = Path.Combine(Path.GetTempPath(), $"checkplaca-{Guid.NewGuid():N}.json");

        public Aplicativo(bool comServidor = true)
        {
            // Environment variables and Console.Out belong to the whole process, which is why test
            // parallelization is disabled for this assembly.
            Environment.SetEnvironmentVariable("CHECKPLACA_PREFERENCIAS", preferencias);
            // Passing null removes the variable, so the app runs with no server address.
            Environment.SetEnvironmentVariable("CHECKPLACA_SERVIDOR", comServidor ? servidor.Value : null);
            // Screens, alerts and server reports all land in saida. Synchronized serializes writes
            // that come from other threads.
            Console.SetOut(TextWriter.Synchronized(saida));
            Iniciar();
        }

        public ConsolePlatform Plataforma { get; private set; }

        public string Tela => Plataforma.Screen;

        // Everything printed so far: screens, alerts, and what the stand-ins report (e-mail, links, ads, captchas).
        public string Saida => saida.ToString();

        // Closes the app and starts it again on the same preferences, as after a restart of the phone.
        public void Iniciar()
        {
            // Registered before Start builds the App, and again on every restart.
            DependencyService.Register<velreZo.CheckPlaca.App.Interfaces.IAdmobInterstitial, CheckPlaca.Example.AdmobInterstitial>();
            // Each call builds a new App on the same preferences file and replaces Plataforma.
            Plataforma = ConsolePlatform.Start(() => new App(), Console.Out);
        }

        /// <summary>
        /// Returns only what these commands printed, not the whole Saida. For example,
        /// Executar("menu") yields just the menu.
        /// </summary>
        public string Executar(params string[] comandos) => string.Concat(comandos.Select(Plataforma.Run));

        // Plate page → SELECIONAR ESTADO → the state's page.
        public string AbrirEstado(string placa, string estado) =>
            Executar(placa.Select((c, i) => $"type {(i < 3 ? "L" + (i + 1) : "N" + (i - 2))} {c}").Concat(new[] { "tap SELECIONAR ESTADO", $"tap {estado}" }).ToArray());

        // The last captcha the stand-in server issued for a host.
        public string Captcha(string host) =>
            Saida.Split('\n').Last(l => l.StartsWith($"captcha {host}: ")).Substring($"captcha {host}: ".Length).Trim();

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CHECKPLACA_SERVIDOR", null);
            // CHECKPLACA_PREFERENCIAS is left set; the next instance overwrites it with its own
            // file.
            File.Delete(preferencias);
        }
    }
}
