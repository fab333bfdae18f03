namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Says why a consumption session closed: timeout, balance converted, not enough balance, or
    /// closed by the cashier, user or system.
    /// </summary>
    public enum ConsumptionSessionCloseMode
    {
        None,
        Timeout,
        BalanceConverted,
        NotEnoughBalance,
        ClosedBySharedCashier,
        ClosedByUser,
        ClosedBySystem
    }
}
