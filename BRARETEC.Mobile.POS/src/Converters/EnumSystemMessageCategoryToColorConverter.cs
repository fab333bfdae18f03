/*
 * Maps a system message category to a highlight colour for bindings, with fixed hex colours for
 * Error, Critical and Warning. Converting back is not supported and throws.
 */
using System;
using System.Globalization;
using System.Reflection;
using BRARETEC.Foundation.SystemMessage;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    public class EnumSystemMessageCategoryToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // GetType on a null value throws before this check is reached.
            if( !value.GetType().GetTypeInfo().IsEnum )
            {
                throw new ArgumentException("EnumSystemMessageCategoryToColorConverter value argument must be an Enum type");
            }

            var systemMessageCat = (SystemMessageCategory) value;
            var newColor = Color.Transparent;

            switch (systemMessageCat)
            {
                case SystemMessageCategory.Error:
                    newColor = Color.FromHex("#EC0928");
                    break;
                case SystemMessageCategory.Critical:
                    newColor = Color.FromHex("#ff6700");
                    break;
                case SystemMessageCategory.Warning:
                    newColor = Color.FromHex("#F9A90A");
                    break;
                // Every category other than the three listed keeps the transparent default, so it
                // shows no highlight.
                default:
                    break;
            }

            return newColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
