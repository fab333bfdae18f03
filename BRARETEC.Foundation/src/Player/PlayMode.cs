namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Playback layout: single play in one zone, single play across zones, or multiplay.
    /// </summary>
    public enum PlayMode
    {
        SinglePlay_SingleZone = 0,
        SinglePlay_MultiZone = 1,
        MultiPlay = 2
    }
}
