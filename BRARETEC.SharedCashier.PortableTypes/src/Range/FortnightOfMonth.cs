/*
 * Halves of a month numbered from 1, so First is 1 and Second is 2.
 */
namespace BRARETEC.SharedCashier.PortableTypes.Range
{
    public enum FortnightOfMonth
    {
        First = 1,
        Second
    }
}
