namespace BRARETEC.Foundation.Payments
{
    /// <summary>
    /// Says where consumed credits came from: none 0, funds 1, virtual money 2, or free 3.
    /// </summary>
    public enum CreditsConsumptionSource : int
    {
        None = 0,
        FromFundsSystem = 1,
        FromVirtualMoneySystem = 2,
        FreeConsumption = 3
    }
}
