using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Behaviors
{
    /// <summary>
    /// Responds to an alert result to run a command.
    /// </summary>
    public class AlertCommand : BindableObject
    {
        /// <summary>
        /// Backing store for Result BindableProperty
        /// </summary>
        public static readonly BindableProperty ResultProperty = BindableProperty.Create<AlertCommand, AlertCommandOption>(p => p.Result, AlertCommandOption.OK);

        /// <summary>
        /// The alert answer this entry is paired with; OK unless set.
        /// </summary>
        public AlertCommandOption Result
        {
            get { return (AlertCommandOption)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// Backing store for Command BindableProperty
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create<AlertCommand, System.Windows.Input.ICommand>(p => p.Command, null);

        /// <summary>
        /// Command paired with Result; null unless set.
        /// </summary>
        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Backing store for CommandParameter BindableProperty
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create<AlertCommand, object>(p => p.CommandParameter, null);

        /// <summary>
        /// Value meant for Command; null unless set, and not tied to Result.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }
}
