/*
 * One-way converter that paints a value red when its trimmed text equals "SIM" in any case, such
 * as " sim ". Anything else, or null, gives black. Converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.Converters
{
    public class SimVermelhoValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Equals(value?.ToString().Trim(), "SIM", StringComparison.OrdinalIgnoreCase) ? Color.Red : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
