/*
 * A Prism pub-sub event that reports which configuration parameters changed.
 */
namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    using Microsoft.Practices.Prism.PubSubEvents;

    public class ConfigurationChangedEvent : PubSubEvent<ConfigurationChangedEventPayload>
    {
    }
}
