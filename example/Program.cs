// Console host for Check Placa: what the Android head project does (register the platform services, create the App,
// start it), then the console platform plays the phone: it prints each screen and reads commands from standard input.
using System;
using velreZo.CheckPlaca.App;
using velreZo.CheckPlaca.App.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Console;

namespace CheckPlaca.Example
{
    /// <summary>Stand-in for the Android AdMob interstitial service: prints the ad unit it would show.</summary>
    public class AdmobInterstitial : IAdmobInterstitial
    {
        public void Show(string adUnit) => Console.WriteLine($"[ad] interstitial {adUnit} would show here");
    }

    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            DependencyService.Register<IAdmobInterstitial, AdmobInterstitial>();
            var platform = ConsolePlatform.Start(() => new App(), Console.Out);
            platform.RunLoop(Console.In);
        }
    }
}
