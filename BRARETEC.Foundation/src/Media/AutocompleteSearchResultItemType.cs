namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Types an autocomplete result: audio, video, karaoke, album, artist, or suggestion.
    /// </summary>
    public enum AutocompleteSearchResultItemType
    {
        Audio,
        Video,
        Karaoke,
        Album,
        Artist,
        Suggestion
    }
}
