/*
 * A Prism pub-sub event for non-payment that carries the shared account notification payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountNoPaidEvent : PubSubEvent<AccountNotificationEventPayload>
    {
    }
}
