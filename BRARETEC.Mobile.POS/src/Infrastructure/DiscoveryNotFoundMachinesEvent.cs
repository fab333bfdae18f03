using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Event to notification that discovery service has finished and not found machines
    /// </summary>
    public class DiscoveryNotFoundMachinesEvent : PubSubEvent<bool>
    {
    }
}
