/*
 * Account lifecycle states with explicit values from 0 to 3.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum AccountState
    {
        Open = 0,
        Closed = 1,
        NotPaid = 2,
        Available = 3
    }
}
