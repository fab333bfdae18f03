/*
 * Yields true when the bound value is null and false otherwise, and converting back throws, so it
 * suits one-way bindings only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    public class IsNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("IsNullConverter can only be used OneWay.");
        }
    }
}
