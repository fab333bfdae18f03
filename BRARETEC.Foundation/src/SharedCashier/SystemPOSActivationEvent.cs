namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Event that activates or deactivates the point of sale.
    /// </summary>
    public enum SystemPOSActivationEvent
    {
        ActivatePOS,
        DeactivatePOS
    }
}
