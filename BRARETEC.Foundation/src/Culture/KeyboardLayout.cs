namespace BRARETEC.Foundation.Culture
{
    /// <summary>
    /// Chooses a keyboard layout: QWERTY or AZERTY.
    /// </summary>
    public enum KeyboardLayout
    {
        QWERTY,
        AZERTY
    }
}
