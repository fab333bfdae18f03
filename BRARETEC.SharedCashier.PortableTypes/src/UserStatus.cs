/*
 * User account states with explicit values from 0 to 4.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum UserStatus
    {
        Undefined = 0,
        Active = 1,
        Deleted = 2,
        Inactive = 3,
        Invalid = 4
    }
}
