/*
 * A Prism pub-sub event for media selection that carries the shared account payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountMediaSelectionEvent : PubSubEvent<AccountNotificationEventPayload>
    {
    }
}
