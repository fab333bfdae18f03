/*
 * Summary row for one account's transactions, carrying identity strings, credit and balance
 * totals, a timestamp and the account's type, permanency and state.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class AccountTransactionInfo
    {
        public Guid AccountId { get; set; }

        public string Code { get; set; }

        public int TotalCredits { get; set; }

        public decimal TotalBalance { get; set; }

        public string Alias { get; set; }

        public string SubAlias { get; set; }

        public string CustomerId { get; set; }

        /// <summary>
        /// A separate settable value; nothing here derives it from Alias and SubAlias.
        /// </summary>
        public string AliasSubAlias { get; set; }

        public DateTime Timestamp { get; set; }

        public AccountType Type { get; set; }

        public AccountPermanency Permanency { get; set; }

        public AccountState State { get; set; }

        public bool HasCustomerId
        {
            get { return !string.IsNullOrEmpty(CustomerId); }
        }

        /// <summary>
        /// Stored rather than computed like AccountInfo.IsCredit, so it holds whatever value the
        /// producer set.
        /// </summary>
        public bool IsCreditAccount { get; set; }
    }
}
