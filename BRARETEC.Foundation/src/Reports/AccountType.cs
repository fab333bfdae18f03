namespace BRARETEC.Foundation.Reports
{
    /// <summary>
    /// Account type is credit 0 or debit 1. None is 2, not zero.
    /// </summary>
    public enum AccountType
    {
        Credit = 0,
        Debit = 1,
        None = 2
    }
}
