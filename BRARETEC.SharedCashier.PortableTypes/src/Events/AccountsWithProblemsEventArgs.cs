/*
 * A Prism event whose payload groups problem accounts by venue area, with each VenueAreaInfo
 * listing its Accounts, plus a CoreSerial.
 */
using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.SharedCashier.PortableTypes.Events
{
    public class AccountsWithProblemsEventPayload
    {
        public int CoreSerial { get; set; }       
        public IList<VenueAreaInfo> AcountsWithProblems { get; set; }  
    }

    public class AccountsWithProblemsEvent : PubSubEvent<AccountsWithProblemsEventPayload>
    {
    }
}
