using System;
using System.Globalization;
using System.Reflection;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Resources;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    /// <summary>
    /// Convert an Enum Value into localized String.
    /// This converter will search a localized String in Strings.resx file.
    /// The name of String has to be the same of the Enum followed by its value
    /// 
    /// Example:
    /// 
	/// enum CashOutType
	/// {
	///    Bills,// <- in Strings.resx CashOutTypeBills
	///    Ticket    // <- in Strings.resx CashOutTypeTicket
	/// }
    /// 
    /// </summary>
    public class EnumToLocalizedStringConverter : IValueConverter
    {
        /// <summary>
        /// The resource key is the enum type name followed by the member name; for example,
        /// CashOutType.Bills looks up "CashOutTypeBills". The localization service's current UI
        /// culture is used, and the culture argument is ignored. A missing key returns null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumType = value.GetType().GetTypeInfo();

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("EnumToLocalizedStringConverter value argument must be an Enum type");
            }

            var localizationService = ServiceLocator.Resolve<ILocalizationService>();

            return Strings.ResourceManager.GetString(
                $"{enumType.Name}{value.ToString()}",
                localizationService.GetCurrentUICultureInfo());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
