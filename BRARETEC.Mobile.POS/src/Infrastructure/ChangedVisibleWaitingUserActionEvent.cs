using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Event to notified that changed to visible "Waiting user actions" indication.
    /// </summary>
    public class ChangedVisibleWaitingUserActionEvent : PubSubEvent<bool>
    {
    }
}
