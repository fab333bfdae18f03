/*
 * A Prism event for virtual account creation that uses the shared account payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class VirtualAccountCreationEvent : PubSubEvent<AccountNotificationEventPayload>
    {
     }
}
