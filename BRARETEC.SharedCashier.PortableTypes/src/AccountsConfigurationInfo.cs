/*
 * Account-wide settings covering code digit count, one expiry period for each permanency, the
 * default and maximum credit limits, and two feature switches.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class AccountsConfigurationInfo
    {
        public int JukeboxCodeDigits { get; set; }

        public TimeSpan TemporalAccountsExpirationPeriod { get; set; }

        public TimeSpan PermanentAccountsExpirationPeriod { get; set; }

        public decimal CreditAccountsDefaultCreditLimit { get; set; }

        public decimal CreditAccountsMaxCreditLimit { get; set; }

        public bool AccountPasswordEnabled { get; set; }

        public bool IsShowAccountCodesEnabled { get; set; }
    }
}
