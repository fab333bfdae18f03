/*
 * Gives bindable classes change notification: SetProperty stores a new value and raises
 * PropertyChanged with the calling property's name, doing neither when the value is equal.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    public class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual bool SetProperty<T>(ref T property, T value,
            [CallerMemberName] string propertyName = null)
        {
            // Uses object.Equals, so setting 5 over 5 raises nothing; the false result tells
            // callers no change happened.
            if (Equals(property, value)) return false;
            property = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
