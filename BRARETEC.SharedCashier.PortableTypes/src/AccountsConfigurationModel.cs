/*
 * The two credit-limit settings alone, the same as in AccountsConfigurationInfo.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public class AccountsConfigurationModel
    {
        public decimal CreditAccountsDefaultCreditLimit { get; set; }

        public decimal CreditAccountsMaxCreditLimit { get; set; }
    }
}
