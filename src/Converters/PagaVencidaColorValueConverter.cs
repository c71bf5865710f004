/*
 * One-way converter that picks a text color: red when the value's upper-cased text contains
 * "VENCID" (as in "Vencida" or "VENCIDO"), and black otherwise, including for null. Converting
 * back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.Converters
{
    public class PagaVencidaColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().ToUpper().Contains("VENCID") == true ? Color.Red : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
