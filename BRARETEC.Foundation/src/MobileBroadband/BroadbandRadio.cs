namespace BRARETEC.Foundation.MobileBroadband
{
    /// <summary>
    /// Says whether the broadband radio is off (0) or on (1).
    /// </summary>
    public enum BroadbandRadio
    {
        OFF,
        ON
    }
}
