namespace BRARETEC.Foundation.Hardware
{
    /// <summary>
    /// Classifies keyboard keys: normal, blank, editing, shift, layout switches, null, and special
    /// keys.
    /// </summary>
    public enum KeyboardKeyType
    {
        Normal,
        Blank,
        Backspace,
        Enter,
        Tab,
        Shift,
        SwitchToAlphanumeric,
        SwitchToSymbols,
        Null,
        Special,
        SpecialNormal,
    }
}
