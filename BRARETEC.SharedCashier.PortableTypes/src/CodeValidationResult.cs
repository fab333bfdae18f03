/*
 * Whether a code is in use (0) or available (1).
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum CodeValidationResult
    {
        InUse,
        Available
    }
}
