using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    /// <summary>
    /// Returns the String that represent the value in the Enum type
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
    public class EnumToStringConverter : IValueConverter
    {

        /// <summary>
        /// Returns the resource-style key without looking it up; for example, CashOutType.Bills
        /// gives "CashOutTypeBills". The culture argument is ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumType = value.GetType().GetTypeInfo();

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("EnumToLocalizedStringConverter value argument must be an Enum type");
            }

            return $"{enumType.Name}{value.ToString()}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
