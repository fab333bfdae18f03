/*
 * Base for behaviors that keep a reference to their element and copy its BindingContext onto
 * themselves, so derived behaviors can bind against the element's data. The copying starts with
 * OnAttachedTo and stops with OnDetachingFrom.
 */
using System;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Behaviors
{
    public abstract class FoundationBehavior<T> : Behavior<T>
        where T : BindableObject
    {
        /// <summary>
        /// The object associated with the behavior
        /// </summary>
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            this.AssociatedObject = bindable;
            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);

            this.AssociatedObject = null;
            bindable.BindingContextChanged -= OnBindingContextChanged;
        }

        /// <summary>
        /// The context is copied only on change events, not at attach time.
        /// </summary>
        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            if (this.AssociatedObject != null)
            {
                this.BindingContext = ((BindableObject)sender).BindingContext;
            }
        }
    }
}
