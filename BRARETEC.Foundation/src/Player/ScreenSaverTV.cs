namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// TV screen saver: none, a video clip, or a black screen.
    /// </summary>
    public enum ScreenSaverTV
    {
        None,
        VideoClip,
        BlackScreen
    }
}
