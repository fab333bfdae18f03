namespace BRARETEC.Foundation.InputPeripheral
{
    /// <summary>
    /// Says whether speaker output is limited by hardware or unrestricted.
    /// </summary>
    public enum SpeakersProtection
    {
        LimitedByHardware,
        Unrestricted
    }
}
