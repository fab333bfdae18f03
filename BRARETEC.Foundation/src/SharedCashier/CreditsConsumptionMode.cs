namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Credits are consumed in full or on demand.
    /// </summary>
    public enum CreditsConsumptionMode 
    {
        Full,
        OnDemand
    }
}
