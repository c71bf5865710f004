/*
 * Swaps the detail pane of a master-detail root between new navigation stacks. Only search-page
 * stacks get the Popped handler. Switching to favorites or contact first detaches that handler
 * from whatever NavigationPage is the current detail.
 */
using velreZo.CheckPlaca.App.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : MasterDetailPage
    {
        public RootPage()
        {
            InitializeComponent();
        }
        public void SetDetailSinespConsultaPage()
        {
            NavigationPage navigationPage = new NavigationPage(new SinespConsultaPage());
            
            //Register the Event

            navigationPage.Popped += RootPage_Popped;

            Detail = navigationPage;
        }
        /// <summary>
        /// Like the parameterless overload, but passes showPage to the search page.
        /// </summary>
        public void SetDetailSinespConsultaPage(ShowPageEnum showPage)
        {
            NavigationPage navigationPage = new NavigationPage(new SinespConsultaPage(showPage));
            
            //Register the Event

            navigationPage.Popped += RootPage_Popped;

            Detail = navigationPage;
        }
        public void SetDetailFavoritosPage()
        {
            ((NavigationPage)Detail).Popped -= RootPage_Popped;

            Detail = new NavigationPage(new FavoritosPage());
        }
        public void SetDetailFaleConoscoPage()
        {
            ((NavigationPage)Detail).Popped -= RootPage_Popped;

            Detail = new NavigationPage(new FaleConoscoPage());
        }

        void RootPage_Popped(object sender, NavigationEventArgs e)
        {
            // Only on iOS: popping a page whose type name contains InformacoesAdicionaisPage
            // returns the detail stack to its root. The stack is reached through the application's
            // main page, and the task is not awaited.
            if (Device.RuntimePlatform == Device.iOS && e.Page.GetType().ToString().Contains(nameof(InformacoesAdicionaisPage)))
            {
                ((RootPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PopToRootAsync();
            }
        }
    }
}
