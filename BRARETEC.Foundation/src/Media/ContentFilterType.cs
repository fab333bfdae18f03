namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Says whether a content filter works by genre or by artist. Unknown is 255.
    /// </summary>
    public enum ContentFilterType
    {
        ByGenre,
        ByArtist,
        Unknown = 255,
    }
}
