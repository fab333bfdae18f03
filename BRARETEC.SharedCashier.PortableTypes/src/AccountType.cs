/*
 * How an account is billed: prepay (0) or postpay (1).
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum AccountType
    {
        PrePay = 0,
        PostPay = 1
    }
}
