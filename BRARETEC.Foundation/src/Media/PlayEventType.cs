namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Classifies a play event as free play or repetition control.
    /// </summary>
    public enum PlayEventType
    {
        FreePlay,
        RepetitionControl
    }
}
