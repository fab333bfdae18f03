/*
 * Lists the three results an alias check can report, with explicit numeric values.
 */
namespace BRARETEC.SharedCashier.PortableTypes
{
    public enum AccountAliasValidationResult
    {
        DuplicatedAlias = 0,
        DuplicatedSubAlias = 2,
        ValidAlias = 3
    }
}
