namespace BRARETEC.Foundation.Display
{
    /// <summary>
    /// Picks how output fits the display: default, stretched, or centered.
    /// </summary>
    public enum DisplayFixedOutput
    {
        Default,
        Stretch,
        Center
    }
}
