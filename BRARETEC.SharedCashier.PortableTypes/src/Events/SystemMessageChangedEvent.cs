/*
 * A Prism event with an untyped object payload, so subscribers must cast it.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class SystemMessageChangedEvent : PubSubEvent<object>
    {
    }
}
