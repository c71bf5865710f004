/*
 * Bindable busy flag. Enabled is always the inverse of IsBusy, so setting IsBusy notifies both
 * properties. The setters raise PropertyChanged only when the value actually changes.
 */
using System.ComponentModel;

namespace velreZo.CheckPlaca.App.Models
{
    public class Busy : INotifyPropertyChanged
    {
        private bool isBusy;
        public bool IsBusy { get => isBusy; set { if (isBusy == value) return; isBusy = value; OnPropertyChanged(nameof(IsBusy)); OnPropertyChanged(nameof(Enabled)); } }

        /// <summary>
        /// Setting Enabled goes through IsBusy, so its notifications come from there.
        /// </summary>
        public bool Enabled { get => !IsBusy; set => IsBusy = !value; }

        private string busyMessage;
        public string BusyMessage { get => busyMessage; set { if (busyMessage == value) return; busyMessage = value; OnPropertyChanged(nameof(BusyMessage)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
