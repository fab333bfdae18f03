namespace BRARETEC.Foundation.MobileBroadband
{
    /// <summary>
    /// Provider state bits run from home 1 to preferred multicarrier 32, so states combine. Zero is
    /// NONE.
    /// </summary>
    public enum BroadbandProviderState
    {
        NONE = 0,
        HOME = 1,
        FORBIDDEN = 2,
        PREFERRED = 4,
        VISIBLE = 8,
        REGISTERED = 16,
        PREFERRED_MULTICARRIER = 32
    }
}
