/*
 * Negates a bound boolean in both directions, so a two-way binding stays consistent, and a null or
 * non-Boolean value fails the cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(Boolean) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(Boolean) value;
        }
    }
}
