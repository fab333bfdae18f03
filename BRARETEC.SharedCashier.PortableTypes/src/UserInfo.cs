/*
 * A user summary with a status, an authentication outcome and four permission switches, held as
 * separate booleans rather than SecurityPolicies flags.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class UserInfo
    {
        public Guid Id { get; set; }

        public string Username { get; set; }

        public UserStatus Status { get; set; }

        public AuthenticationStatus AuthenticationStatus { get; set; }

        public bool IsAllowSetting { get; set; }

        public bool IsAllowReports { get; set; }

        public bool IsAllowBalance { get; set; }

        public bool IsAllowTransactions { get; set; }
   }
}
