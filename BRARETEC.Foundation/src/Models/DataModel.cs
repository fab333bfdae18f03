using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BRARETEC.Foundation.Models
{
    /// <summary>
    /// Base of the models whose setters go through SetProperty: an equal value raises nothing,
    /// a new one is stored and announced through PropertyChanged.
    /// </summary>
    public abstract class DataModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value)) return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
