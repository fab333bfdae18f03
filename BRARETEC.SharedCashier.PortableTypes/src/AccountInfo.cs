/*
 * Holds a snapshot of one account: its identity, state, money figures, timestamps, venue placement
 * and problem flags. It also offers read-only checks derived from those values. The derived
 * properties are computed on every read, so they always follow the settable fields they test.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class AccountInfo
    {
        public Guid Id { get; set; }

        public string Alias { get; set; }

        public string SubAlias { get; set; }

        public string CustomerId { get; set; }

        public string Code { get; set; }

        public AccountState State { get; set; }

        public decimal Balance { get; set; }

        public decimal CreditLimit { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime LastModificationDate { get; set; }

        public AccountPermanency Permanency { get; set; }

        public AccountType Type { get; set; }

        /// <summary>
        /// A flags value, so one account can carry several problems at once.
        /// </summary>
        public AccountProblem Problem { get; set; }

        public TimeSpan NotUsedTimeSpan { get; set; }

        public TimeSpan DelayPayTimeSpan { get; set; }

        public string Area { get; set; }

        public string Place { get; set; }

        public int Ordinal { get; set; }

        /// <summary>
        /// Each Has* check treats null and an empty string alike as absent.
        /// </summary>
        public bool HasSubAlias
        {
            get { return !string.IsNullOrEmpty(SubAlias); }
        }

        public bool HasCustomerId
        {
            get { return !string.IsNullOrEmpty(CustomerId); }
        }

        public bool HasAlias
        {
            get { return !string.IsNullOrEmpty(Alias); }
        }

        /// <summary>
        /// A negative limit marks credit: CreditLimit -50 gives true, while 0 or 50 gives false.
        /// </summary>
        public bool IsCredit
        {
            get { return CreditLimit < 0; }
        }

        /// <summary>
        /// Only a strictly positive balance counts: Balance 0 gives false and 0.01 gives true;
        /// CreditLimit is not consulted.
        /// </summary>
        public bool IsDebit
        {
            get { return Balance > 0; }
        }
    }
}
