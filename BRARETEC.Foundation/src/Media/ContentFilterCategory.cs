namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Marks a content filter as user (0) or system (1). Unknown sits at 255.
    /// </summary>
    public enum ContentFilterCategory
    {
        User,
        System,
        Unknown = 255,
    }
}
