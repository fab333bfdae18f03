namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Selects which volume value: current 0, minimum 1, or maximum 2.
    /// </summary>
    public enum VolumeType
    {
        CurrentVolume = 0,
        MinVolume = 1,
        MaxVolume = 2,
    }
}
