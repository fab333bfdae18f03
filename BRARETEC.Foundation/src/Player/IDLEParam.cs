namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Idle argument: toggle 0, set idle 1, or set not idle 2.
    /// </summary>
    public enum IDLEParam
    {
        Toggle = 0,
        IDLE = 1,
        NotIDLE = 2,
    }
}
