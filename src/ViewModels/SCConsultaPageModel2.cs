/*
 * View model for the second query page; it holds no state and only supplies PropertyChanged
 * plumbing, passing the navigation and view name straight to BasePageModel.
 */
using System;
using System.ComponentModel;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Services;
using velreZo.CheckPlaca.App.Views;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class SCConsultaPageModel2 : BasePageModel, INotifyPropertyChanged
    {
        public SCConsultaPageModel2(
            INavigation navigation, string viewFullName) : base(navigation, viewFullName)
        {
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Raises nothing when no handler is attached.
            PropertyChanged?.Invoke(this, eventArgs);
        }

    }
}
