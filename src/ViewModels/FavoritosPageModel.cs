/*
 * Shows the saved favorites list, sorted by plate, and lets the user delete entries after a
 * confirmation. The constructor marks the page busy and loads Settings.Favoritos on a background
 * task, then clears the busy flag. Deleting removes the entry from Settings first and then from
 * the bound collection. EmptyMessage is set whenever the list turns out empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Controls;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Forms;
using System.ComponentModel;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class FavoritosPageModel : BasePageModel, INotifyPropertyChanged
    {

        public FavoritosPageModel(INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {
            Busy.IsBusy = true;
            Busy.BusyMessage = "Carregando ...";
            // The Task wraps an async lambda, so it counts as finished at the first await, and the
            // load runs after the constructor has returned.
            var task = new Task(async () =>
            {
                // The short delay lets the busy indicator appear before the list loads.
                await Task.Delay(250);
                try
                {
                    Favoritos = new ObservableRangeCollection<Denatran>(Settings.Favoritos.OrderBy(x => x.Placa)
                                                                                          .ToList());
                }
                finally
                {
                    Busy.IsBusy = false;
                    // If loading threw, Favoritos stays null, the comparison is false, and no
                    // empty message is set; the finally block still clears the busy flag.
                    if (Favoritos?.Count == 0)
                    {
                        EmptyMessage = "NENHUM REGISTRO ENCONTRADO";
                    }
                }
            });
            task.Start();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableRangeCollection<Denatran> favoritos;
        public ObservableRangeCollection<Denatran> Favoritos { get => favoritos; set { if (object.Equals(favoritos, value)) return; favoritos = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Favoritos))); } }

        /// <summary>
        /// The command parameter is the plate of the entry to delete.
        /// </summary>
        public Command<string> ExcluiFavoritoCommand { get => new Command<string>(async (placa) => await ExcluiFavoritoAsync(placa)); }
        private async Task ExcluiFavoritoAsync(string placa)
        {
            if (await Application.Current.MainPage.DisplayAlert("CHECK PLACA", "Confirma a exclusão?", "SIM", "NÃO"))
            {
                Settings.DeleteFavorito(placa);
                // First throws if no loaded entry has this plate, which happens after the Settings
                // deletion has already run.
                var favorito = Favoritos.First(x => x.Placa == placa);
                Favoritos.Remove(favorito);
                // Deleting the last of one favorite leaves Count at 0 and shows the empty message.
                if (Favoritos?.Count == 0)
                {
                    EmptyMessage = "NENHUM REGISTRO ENCONTRADO";
                }
            }
        }

        private string emptyMessage;
        public string EmptyMessage { get => emptyMessage; set { if (string.Equals(emptyMessage, value, StringComparison.Ordinal)) return; emptyMessage = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(EmptyMessage))); } }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
