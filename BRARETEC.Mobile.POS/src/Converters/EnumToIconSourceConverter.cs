/*
 * Builds an image file name from the bound value's text, so an enum value Bills becomes the source
 * Bills.png, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    public class EnumToIconSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return $"{value.ToString()}.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
