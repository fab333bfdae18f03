namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Sets a filter item to include (0), exclude (1), or neutral (2). Unknown is 255.
    /// </summary>
    public enum ContentFilterItemStatus : int
    {
        Include = 0x00000000,
        Exclude = 0x00000001,
        Neutral = 0x00000002,
        Unknown = 255,
    }
}
