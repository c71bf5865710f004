/*
 * One-way binding converter that yields true when the value's text has any non-whitespace
 * character. Null, empty or blank text gives false, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.Converters
{
    public class NotIsNullOrWhiteSpaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
