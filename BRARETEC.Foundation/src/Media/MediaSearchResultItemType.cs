namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Types a search result as a media title or a media album.
    /// </summary>
    public enum MediaSearchResultItemType
    {
        MediaTitle,
        MediaAlbum
    }
}
