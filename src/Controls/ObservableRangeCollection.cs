/*
 * ObservableCollection whose only addition is a constructor that fills it from an existing
 * sequence of items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace velreZo.CheckPlaca.App.Controls
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
