namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Plays normally (0) or now (1). Undefined is 0xFFFF.
    /// </summary>
    public enum MediaToPlayMethod
    {
        Normal = 0,
        PlayNow = 1,
        Undefined = 0XFFFF
    }
}
