/*
 * Plain settable data for a credit operation on an account, identifying the account by Guid and by
 * several strings and carrying the amount and credit limit to apply.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class AccountCreditModel
    {
        /// <summary>
        /// Strings start empty rather than null and the amounts start at zero, so a new model can
        /// be read without null checks; Id and CloseAccount keep their defaults.
        /// </summary>
        public AccountCreditModel()
        {
            Alias = string.Empty;
            SubAlias = string.Empty;
            Password = string.Empty;
            Code = string.Empty;
            Amount = decimal.Zero;
            CreditLimit = decimal.Zero;
            CustomerId = string.Empty;
        }

        public Guid Id { get; set; }

        public string Alias { get; set; }

        public string SubAlias { get; set; }

        public string Password { get; set; }

        public string Code { get; set; }

        public decimal Amount { get; set; }

        public decimal CreditLimit { get; set; }

        public bool CloseAccount { get; set; }

        public string CustomerId { get; set; }
    }
}
