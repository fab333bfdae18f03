namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Gives title status: unknown 0, active 1, inactive 2, or completed 3.
    /// </summary>
    public enum MediaTitleStatus
    {
        Unknown = 0,
        Active = 1,
        Inactive = 2,
        Completed = 3
    }
}
