namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Notice that enables or disables playback controls.
    /// </summary>
    public enum PlaybackControlEnableNotification
    {
        Enable,
        Disable
    }
}
