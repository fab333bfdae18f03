namespace BRARETEC.Foundation.MobileBroadband
{
    /// <summary>
    /// Mobile broadband activation states: none, activated, activating, deactivated, or
    /// deactivating.
    /// </summary>
    public enum BroadbandActivationState
    {
        NONE,
        ACTIVATED,
        ACTIVATING,
        DEACTIVATED,
        DEACTIVATING
    }
}
