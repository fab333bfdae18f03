/*
 * A Prism pub-sub event for account creation that carries the shared account payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountCreationEvent : PubSubEvent<AccountNotificationEventPayload>
    {
    }
}
