namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Sets repetition control to inactive (0), active (1), or driven by events (2).
    /// </summary>
    public enum RepetitionsControlMode
    {
        Inactive = 0,
        Active = 1,
        ByEvents = 2
    }
}
