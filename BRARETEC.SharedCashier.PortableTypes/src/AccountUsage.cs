/*
 * The two kinds of account use: recharging the account or charging credits.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum AccountUsage
    {
        RechargeAccount = 0,
        ChargeCredits = 1
    }
}
