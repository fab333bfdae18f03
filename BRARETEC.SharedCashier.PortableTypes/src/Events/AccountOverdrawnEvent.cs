/*
 * A Prism pub-sub event for overdrawn accounts that carries the shared account payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountOverdrawnEvent : PubSubEvent<AccountNotificationEventPayload>
    {
    }
}
