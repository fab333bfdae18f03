namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Playback control events: volume change, one or all titles cancelled, or mute applied.
    /// </summary>
    public enum PlaybackControlEvent
    {
        VolumeChanged,
        MediaCancelled,
        AllMediaCancelled,
        MuteApplied,
    }
}
