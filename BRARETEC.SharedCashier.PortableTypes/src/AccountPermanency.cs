/*
 * Whether an account is temporal (0) or permanent (1).
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum AccountPermanency
    {
        Temporal = 0,
        Permanent = 1
    }
}
