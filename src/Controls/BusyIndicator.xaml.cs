/*
 * Code-behind for a XAML content view that loads its markup and exposes one change-notifying
 * integer property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace velreZo.CheckPlaca.App.Controls
{
    public partial class BusyIndicator : ContentView
    {
        private int myProperty;

        public BusyIndicator()
		{
			InitializeComponent ();
		}

        public int MyProperty
        {
            get => myProperty;
            set
            {
                // Equal values return early, so no notification fires.
                if (myProperty == value)
                    return;

                myProperty = value;

                OnPropertyChanged(nameof(MyProperty));
            }
        }
    }
}
