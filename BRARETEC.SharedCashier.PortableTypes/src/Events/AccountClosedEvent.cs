/*
 * A Prism pub-sub event for account closure that carries the shared account payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountClosedEvent : PubSubEvent<AccountNotificationEventPayload>
    {
    }
}
