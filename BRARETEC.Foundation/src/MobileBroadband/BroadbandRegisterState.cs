namespace BRARETEC.Foundation.MobileBroadband
{
    /// <summary>
    /// Network registration states: none, deregistered, searching, home, roaming, partner, or
    /// denied.
    /// </summary>
    public enum BroadbandRegisterState
    {
        NONE,
        DEREGISTERED,
        SEARCHING,
        HOME,
        ROAMING,
        PARTNER,
        DENIED
    }
}
