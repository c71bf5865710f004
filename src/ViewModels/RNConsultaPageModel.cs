/*
 * Keeps the Renavam value for a query screen and raises PropertyChanged so bound views follow
 * edits. The value is seeded from the Denatran object stored in Settings.ConsultaSinesp.
 * ConsultarCommand runs ConsultarAsync, and IsFormValid wraps the asynchronous Renavam check from
 * Validacoes.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services;
using velreZo.CheckPlaca.App.Views;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public partial class RNConsultaPageModel : BasePageModel, INotifyPropertyChanged
    {
        private string renavam;
        public string Renavam
        {
            get => renavam;
            set
            {
                // Ordinal comparison skips the event when nothing changed, so assigning "123"
                // twice notifies once, and assigning null over null notifies nothing.
                if (string.Equals(renavam, value, StringComparison.Ordinal))
                    return;
    
                renavam = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Renavam)));
            }
        }
        public Denatran Denatran { get; set; }
        public RNConsultaPageModel(
            INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {
            // Settings.ConsultaSinesp must yield a non-null object, since its Renavam is read on
            // the next line.
            Denatran = Settings.ConsultaSinesp;
            Renavam = Denatran.Renavam;
           
        }

        /// <summary>
        /// Each read of this property builds a new Command around ConsultarAsync.
        /// </summary>
        public Command ConsultarCommand => new Command(async () => await ConsultarAsync());


        async Task<bool> IsFormValid()
        {
            if (await Validacoes.ValidarRenavamAsync(Renavam) == false)
                return false;

            return true;
        }

        private async void OpenInformacoesAdicionaisPage()
        {
            await Navigation.PushAsync(new InformacoesAdicionaisPage());
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

    }
}
