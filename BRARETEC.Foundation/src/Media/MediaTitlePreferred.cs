namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Kinds of preferred title: normal, permanent, temporal, or downloaded.
    /// </summary>
    public enum MediaTitlePreferred
    {
        Normal,
        Permanent,
        Temporal,
        Downloaded
    }
}
