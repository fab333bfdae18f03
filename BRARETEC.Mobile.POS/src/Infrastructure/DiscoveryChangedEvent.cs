using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Event to notification that discovery service has change
    /// </summary>
    public class DiscoveryChangedEvent : PubSubEvent<object>
    {
    }
}
