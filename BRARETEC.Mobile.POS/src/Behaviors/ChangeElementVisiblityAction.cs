using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Behaviors
{
    /// <summary>
    /// Action that copies IsVisible onto Element each time it runs. IsVisible defaults to false, so
    /// leaving it unset hides the element.
    /// </summary>
    public class ChangeElementVisiblityAction : BindableObject, IAction
    {
        /// <summary>
        /// Backing store for Element BindableProperty
        /// </summary>
        public static readonly BindableProperty ElementProperty = BindableProperty.Create<ChangeElementVisiblityAction, VisualElement>(p => p.Element, null);

        /// <summary>
        /// The object to toggle the visiblity
        /// </summary>
        public VisualElement Element
        {
            get { return (VisualElement)GetValue(ElementProperty); }
            set { SetValue(ElementProperty, value); }
        }

        /// <summary>
        /// Backing store for IsVisible BindableProperty
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create<ChangeElementVisiblityAction, bool>(p => p.IsVisible, false);

        /// <summary>
        /// Gets or sets the desired visiblity
        /// </summary>
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public object Execute(object sender, object parameter)
        {
            // With no Element set, nothing changes, yet the action still reports true.
            if (Element != null)
            {
                Element.IsVisible = IsVisible;
            }
            return true;
        }
    }
}
