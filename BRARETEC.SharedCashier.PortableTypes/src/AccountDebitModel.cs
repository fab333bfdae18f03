/*
 * Settable data for a debit on an account, identified by strings only, with no Guid, sub-alias or
 * credit limit.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public class AccountDebitModel
    {
        /// <summary>
        /// Every string starts empty and Amount at zero, so unset fields are never null.
        /// </summary>
        public AccountDebitModel()
        {
            Alias = string.Empty;
            Password = string.Empty;
            Code = string.Empty;
            CustomerId = string.Empty;
            Amount = decimal.Zero;
        }

        public string Alias { get; set; }

        public string Password { get; set; }

        public string Code { get; set; }

        public decimal Amount { get; set; }

        public string CustomerId { get; set; }
    }
}
