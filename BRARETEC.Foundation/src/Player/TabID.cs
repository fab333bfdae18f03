namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Identifies catalog tabs: media kinds, artist, new media, top ten, search, playlist, and
    /// genre.
    /// </summary>
    public enum TabID
    {
        Audio,
        Video,
        Karaoke,
        Artist,
        NewMedia,
        TopTen,
        Search,
        PlayList,
        Genre
    }
}
