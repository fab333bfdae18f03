/*
 * A Prism pub-sub event for withdrawals that carries the shared account notification payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountWithdrawalEvent : PubSubEvent<AccountNotificationEventPayload>
    {
    }
}
