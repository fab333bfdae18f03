/*
 * Gives behaviors a list of actions that is created on first use, and copies the behavior's
 * binding context to every action when that context changes.
 */
namespace BRARETEC.Mobile.POS.Behaviors
{
    using Xamarin.Forms;

    public abstract class ActionsContainerBehavior<T> : FoundationBehavior<T>
        where T : BindableObject
    {
        public static readonly BindableProperty ActionsProperty = BindableProperty.Create<ActionsContainerBehavior<T>, ActionCollection>(p => p.Actions, null);

        public ActionCollection Actions
        {
            get
            {
                // The property defaults to null, so the first read creates and stores a
                // collection, and later reads return that same instance.
                var actions = (ActionCollection)GetValue(ActionsProperty);
                if (actions == null)
                {
                    actions = new ActionCollection();
                    SetValue(ActionsProperty, actions);
                }
                return actions;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Actions added after this point keep their own context until the behavior's context
            // changes again.
            foreach (BindableObject action in Actions)
            {
                action.BindingContext = BindingContext;
            }
        }
    }
}
