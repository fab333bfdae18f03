namespace BRARETEC.Foundation.Search
{
    /// <summary>
    /// Shows search results as albums or as a list of titles.
    /// </summary>
    public enum DisplayResultsMode
    {
        AsAlbums,
        AsTitlesList
    }
}
