/*
 * Binding converter returning black for null, "0,00" or "nada consta" in any letter case, and red
 * for any other text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace velreZo.CheckPlaca.App.Converters
{
    public class ValorNegativoStringValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Removing "R$" and trimming spaces makes "R$ 0,00" match "0,00".
            var strNumero = value?.ToString().Replace("R$", "").Trim();

            return value != null && (strNumero != "0,00" && strNumero.ToUpper() != "NADA CONSTA") ? Color.Red : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings work with this converter.
            throw new NotImplementedException();
        }
    }
}
