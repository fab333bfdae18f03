/*
 * Turns a bound collection into a bool that is true when it holds at least one item, for binding
 * visibility to non-empty lists.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Converters
{
    public class EmptyCollectionToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var collection = value as ICollection;

            if (collection != null)
                return collection.Count > 0;
            
            var enumerable = value as IEnumerable;
            // An enumerable that is not a collection is probed by asking for a first element, and
            // a null or non-enumerable value gives false.
            if (enumerable != null)
                return enumerable.GetEnumerator().MoveNext();

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
