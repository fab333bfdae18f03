namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Session notices: opened, closed, credits consumed, or balance converted.
    /// </summary>
    public enum ConsumptionSessionNotificationType
    {
        SessionOpened,
        SessionClosed,
        CreditsConsumed,
        BalanceConverted
    }
}
