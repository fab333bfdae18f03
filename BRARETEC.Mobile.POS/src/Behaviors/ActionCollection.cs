/*
 * Limits an observable collection of bindable objects to items that implement IAction, checking
 * each item on add, replace or reset and throwing InvalidOperationException for any other item.
 */
namespace BRARETEC.Mobile.POS.Behaviors
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using Xamarin.Forms;

    public class ActionCollection : ObservableCollection<BindableObject>
    {
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            switch (eventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    // Add and Replace put the new item at NewStartingIndex, so only that slot is
                    // checked; Remove and Move bring no new item and are not checked.
                    VerifyType(this[eventArgs.NewStartingIndex]);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset gives no list of new items, so every item still held is checked again.
                    foreach (BindableObject item in this)
                    {
                        VerifyType(item);
                    }
                    break;
            }
        }

        static void VerifyType(BindableObject item)
        {
            if (!(item is IAction))
            {
                throw new InvalidOperationException("Non action added to action collection");
            }
        }
    }
}
