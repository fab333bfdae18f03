/*
 * Runs one of two action lists depending on whether a bound collection holds any items. Setting
 * Collection moves the CollectionChanged subscription from the old value to the new one and fires
 * at once. Later change events from an INotifyCollectionChanged source fire again. Each firing
 * checks emptiness and passes the attached element to Interaction.ExecuteActions as the sender.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Behaviors
{
    public class CollectionContentTriggerBehavior : FoundationBehavior<VisualElement>
    {
        /// <summary>
        /// Backing store for Collection BindableProperty
        /// </summary>
        public static readonly BindableProperty CollectionProperty = BindableProperty.Create<CollectionContentTriggerBehavior, object>(p => p.Collection, default(object), BindingMode.Default, null, OnPropertyCollectionChanged);

        public object Collection
        {
            get { return GetValue(CollectionProperty); }
            set { SetValue(CollectionProperty, value); }
        }

        /// <summary>
        /// Backing store for EmptyActions BindableProperty
        /// </summary>
        public static readonly BindableProperty EmptyActionsProperty = BindableProperty.Create<CollectionContentTriggerBehavior, ActionCollection>(p => p.EmptyActions, default(ActionCollection));

        /// <summary>
        /// Created and stored on first read, so every later read returns the same instance and
        /// markup can fill it without a setter; NonEmptyActions works the same way.
        /// </summary>
        public ActionCollection EmptyActions
        {
            get
            {
                var actions = (ActionCollection)GetValue(EmptyActionsProperty);
                if (actions == null)
                {
                    actions = new ActionCollection();
                    SetValue(EmptyActionsProperty, actions);
                }
                return actions;
            }
        }

        /// <summary>
        /// Backing store for NonEmptyActions BindableProperty
        /// </summary>
        public static readonly BindableProperty NonEmptyActionsProperty = BindableProperty.Create<CollectionContentTriggerBehavior, ActionCollection>(p => p.NonEmptyActions, default(ActionCollection));

        public ActionCollection NonEmptyActions
        {
            get
            {
                var actions = (ActionCollection)GetValue(NonEmptyActionsProperty);
                if (actions == null)
                {
                  actions = new ActionCollection();
                  SetValue(NonEmptyActionsProperty, actions);
                }
                return actions;
            }
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
        }

        /// <summary>
        /// Removes the handler from the current Collection so that collection no longer calls into
        /// a detached behavior.
        /// </summary>
        protected override void OnDetachingFrom(BindableObject bindable)
        {
            base.OnDetachingFrom(bindable);
            var col = Collection as INotifyCollectionChanged;
            if (col != null)
            {
                col.CollectionChanged -= OnCollectionChanged;
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FireActions();
        }

        /// <summary>
        /// Actions get a null parameter. If Collection is set before the behavior is attached,
        /// AssociatedObject is still null and is passed as the sender.
        /// </summary>
        void FireActions()
        {
            if (HasItemsCollection())
            {
                Interaction.ExecuteActions(AssociatedObject, NonEmptyActions, null);
            }
            else
            {
                Interaction.ExecuteActions(AssociatedObject, EmptyActions, null);
            }
        }

        /// <summary>
        /// The old value is unhooked before the new one is hooked, so a replaced collection stops
        /// triggering actions. A value that raises no change events is still checked once by the
        /// FireActions call.
        /// </summary>
        void SubscribeToCollectionChanged(object oldValue, object newValue)
        {
            var col = oldValue as INotifyCollectionChanged;
            if (col != null)
            {
                col.CollectionChanged -= OnCollectionChanged;
            }

            col = newValue as INotifyCollectionChanged;
            if (col != null)
            {
                col.CollectionChanged += OnCollectionChanged;
            }

            FireActions();
        }

        /// <summary>
        /// A null or non-enumerable Collection counts as empty. For example, an empty List gives
        /// Count 0 and runs EmptyActions. An enumerable that is not an ICollection is only asked
        /// for its first element.
        /// </summary>
        bool HasItemsCollection()
        {
            var col = Collection as ICollection;
            if (col != null)
            {
                return col.Count > 0;
            }

            var ienum = Collection as IEnumerable;
            return ienum != null && ienum.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// Runs when FoundationBehavior copies the element's context onto this behavior. Each
        /// action then gets the same context so its own bindings resolve, and reading the two lists
        /// here creates them if they were unset.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var ba in EmptyActions)
                ba.BindingContext = BindingContext;

            foreach (var ba in NonEmptyActions)
                ba.BindingContext = BindingContext;
        }

        static void OnPropertyCollectionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CollectionContentTriggerBehavior)bindable).SubscribeToCollectionChanged(oldValue, newValue);
        }
    }
}
