namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Free play is inactive (0), active (1), or driven by events (2).
    /// </summary>
    public enum FreePlayMode
    {
        Inactive = 0,
        Active = 1,
        ByEvents = 2
    }
}
