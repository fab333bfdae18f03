namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Charge result: unknown 0, not enough balance 1, charged 2, or invalid configuration 3.
    /// </summary>
    public enum AccountChargedResult
    {
        Unknown,
        NotEnoughBalance = 1,
        AccountCharged = 2,
        InvalidConfiguration = 3
    }
}
