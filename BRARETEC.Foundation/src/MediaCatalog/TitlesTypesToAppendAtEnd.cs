namespace BRARETEC.Foundation.MediaCatalog
{
    /// <summary>
    /// Picks which titles to append at the end. VideosAndKaraokes (3) equals Videos (1) plus
    /// Karaokes (2).
    /// </summary>
    public enum TitlesTypesToAppendAtEnd 
    {
        Nothing = 0,
        Videos = 1,
        Karaokes =2,
        VideosAndKaraokes = 3
    }
}
