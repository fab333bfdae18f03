namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Charge outcome on an account: none, charged, not charged, or recompensed.
    /// </summary>
    public enum AccountBalanceChargedType
    {
        None = 0,
        AccountCharged = 1,
        AccountNotCharged = 2,
        AccountRecompensed = 3
    }
}
