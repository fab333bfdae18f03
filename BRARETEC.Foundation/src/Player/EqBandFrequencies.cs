namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Ten equalizer bands from 32 Hz to 16 kHz, indexed 0 to 9 in rising frequency.
    /// </summary>
    public enum EqBandFrequencies
    {
        Frequency32Hz,
        Frequency64Hz,
        Frequency125Hz,
        Frequency250Hz,
        Frequency500Hz,
        Frequency1Khz,
        Frequency2Khz,
        Frequency4Khz,
        Frequency8Khz,
        Frequency16Khz
    }
}
