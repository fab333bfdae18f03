namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Media kinds are audio 0, video 1, and karaoke 2. All is 65535.
    /// </summary>
    public enum MediaType 
    {
        Audio = 0,
        Video = 1,
        Karaoke = 2,
        All = 65535
    }
}
