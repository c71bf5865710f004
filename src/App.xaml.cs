/*
 * Builds the root page, makes the Sinesp consultation page its first detail view, and starts App
 * Center analytics and crash reporting when the app starts.
 */
using velreZo.CheckPlaca.App.Views;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App
{
    public partial class App : Application
    {
        public const string TitleMessageError = "Ooops!";

        public App()
        {
            InitializeComponent();

            // Experimental view flags are set before any page is built, so pages using
            // CarouselView, IndicatorView or SwipeView can be created.
            Device.SetFlags(new string[] {"CarouselView_Experimental", "IndicatorView_Experimental", "SwipeView_Experimental"});

            var rootpage = new RootPage();
            rootpage.SetDetailSinespConsultaPage();

            MainPage = rootpage;
        }   

        protected override void OnStart()
        {
            // Handle when your app starts
            AppCenter.Start("android={Your Android App secret here};", typeof(Analytics), typeof(Crashes));            
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        /// <summary>
        /// Static hook that other code may assign to supply a context object; it stays null until
        /// set.
        /// </summary>
        public static Func<object> GetContext { get; set; }
    }
}
