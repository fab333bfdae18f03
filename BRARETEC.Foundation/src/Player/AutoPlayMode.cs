namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Chooses autoplay: random titles, random playlists, or playlists in sequence.
    /// </summary>
    public enum AutoPlayMode
    {
        PlayRandom,
        PlayListsRandom,
        PlayListsSequence
    }
}
