namespace BRARETEC.Foundation.MediaPlayer
{
    /// <summary>
    /// Has one notice kind, signalling that free play mode changed.
    /// </summary>
    public enum FreePlayNotification
    {
        FreePlayModeChanged
    }
}
