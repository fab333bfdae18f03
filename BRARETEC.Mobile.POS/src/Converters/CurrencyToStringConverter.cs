/*
 * Formats Double or Decimal binding values as two-decimal currency text through the localization
 * service, which is resolved on every call, and converting back yields null.
 */
using System;
using System.Globalization;
using BRARETEC.Mobile.POS.Infrastructure;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    public class CurrencyToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var localizationService = ServiceLocator.Resolve<ILocalizationService>();

            if (value != null)
            {
                if (value is Double)
                    return localizationService.StringFormat("{0:C2}", (Double)value);

                if (value is Decimal)
                    return localizationService.StringFormat("{0:C2}", (Decimal)value);
            }

            // Null and any other value type, such as an int, fall through to the empty string.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
