// Stand-in for Xamarin.Essentials (not the real library): Preferences kept in a JSON file, VersionTracking and Launcher.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        // The file of the preferences: CHECKPLACA_PREFERENCIAS, or preferencias.json in the user's data folder.
        public static string Arquivo =>
            Environment.GetEnvironmentVariable("CHECKPLACA_PREFERENCIAS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CheckPlaca", "preferencias.json");

        private static readonly object trava = new object();

        public static string Get(string key, string defaultValue)
        {
            lock (trava)
                return Ler().TryGetValue(key, out var valor) ? valor : defaultValue;
        }

        public static bool Get(string key, bool defaultValue) => bool.TryParse(Get(key, null), out var valor) ? valor : defaultValue;

        public static void Set(string key, string value)
        {
            lock (trava)
            {
                var valores = Ler();
                valores[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Arquivo)));
                File.WriteAllText(Arquivo, JsonConvert.SerializeObject(valores));
            }
        }

        public static void Set(string key, bool value) => Set(key, value.ToString());

        private static Dictionary<string, string> Ler() =>
            File.Exists(Arquivo) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Arquivo)) : new Dictionary<string, string>();
    }

    public static class VersionTracking
    {
        /// <summary>
        /// This stub gives the assembly version of the running Application type, or null before one
        /// exists; Xamarin.Essentials gives the installed app's version.
        /// </summary>
        public static string CurrentVersion => Xamarin.Forms.Application.Current?.GetType().Assembly.GetName().Version.ToString(3);
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            // This stub only prints the URI; Xamarin.Essentials opens it with the system handler.
            Console.WriteLine($"[Launcher] abrindo {uri.OriginalString}");
            return Task.CompletedTask;
        }
    }
}
