namespace BRARETEC.Foundation.MobileBroadband
{
    /// <summary>
    /// SIM and device states: off, initialized, missing, bad, failed, not activated, locked, or
    /// blocked.
    /// </summary>
    public enum BroadbandStateSIM
    {
        OFF,
        INITIALIZED,
        SIM_NOT_INSERTED,
        BAD_SIM,
        FAILURE,
        NOT_ACTIVATED,
        DEVICE_LOCKED,
        DEVICE_BLOCKED
    }
}
