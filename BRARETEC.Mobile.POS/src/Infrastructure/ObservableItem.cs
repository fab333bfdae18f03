/*
 * Base for list items that report property changes both to PropertyChanged listeners and to one
 * registered INotifyItemChanged owner. BeginUpdate and EndUpdate bracket a batch of edits: while
 * the count is above zero, notifications are dropped, and closing the outermost bracket sends one
 * notification named "All" instead.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    public abstract class ObservableItem : INotifyPropertyChanged
    {
        private int m_updateCount;
        /// <summary>
        /// Only one owner is held; SetNotificationTo replaces any earlier one, and null stops owner
        /// notifications.
        /// </summary>
        private INotifyItemChanged m_objectToNotify;

        public event PropertyChangedEventHandler PropertyChanged;
        public void SetNotificationTo(INotifyItemChanged notifyDataChanged)
        {
            m_objectToNotify = notifyDataChanged;
        }

        public virtual int ItemType {
            get { return 0; }
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (m_updateCount == 0)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (null != handler)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }

                if (null != m_objectToNotify)
                {
                    m_objectToNotify.NotifyItemChanged(this, propertyName);
                }
            }
        }

        /// <summary>
        /// Stores the value even inside an update bracket; only the notification is held back.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T property, T value,
            [CallerMemberName] string propertyName = null)
        {
            if (Equals(property, value)) return false;
            property = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        public void BeginUpdate()
        {
            m_updateCount++;
        }

        public void EndUpdate()
        {
            // Calls must pair with BeginUpdate; an extra EndUpdate makes the count negative, and
            // notifications stay suppressed until it climbs back to zero.
            m_updateCount--;
            if (m_updateCount == 0) {
                NotifyPropertyChanged("All");
            }
        }
    }
}
