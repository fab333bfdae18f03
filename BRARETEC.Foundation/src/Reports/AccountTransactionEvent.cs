namespace BRARETEC.Foundation.Reports
{
    /// <summary>
    /// Account transaction events with fixed codes. Value 2 is unnamed, between Creation and
    /// Withdrawal.
    /// </summary>
    public enum AccountTransactionEvent
    {
        None = 0,
        Creation = 1,
        Withdrawal = 3,
        Deposit = 4,
        Closed = 5,
        HistoryReset = 6,
        ChangedState = 7
    }
}
