namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Names media processor jobs: marking preferred, deleting, importing, or setting playlist
    /// titles. Zero is Undefined.
    /// </summary>
    public enum MediaProcessorType
    {
        Undefined,
        MarkPreferedMediaTitles,
        DeleteMediaTiles,
        ImportMediaTitles,
        SetPlayListMediaTitles
    }
}
