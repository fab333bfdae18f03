namespace BRARETEC.Foundation.Core
{
    /// <summary>
    /// Names status counters: money, collected money, client commission, executions, inserted
    /// content, and coins.
    /// </summary>
    public enum SystemStatusCounters
    {
        Money,
        CollectedMoney,
        ClientCommission,
        MusicalExecutions,
        InsertedContent,
        Coins
    }
}
