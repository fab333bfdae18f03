namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Zone numbers run 1 to 8. StereoZone and SinglePlayZone are both 0, AllZones is 15, and
    /// Invalid is 0xFF.
    /// </summary>
    public enum AudioZone
    {
        StereoZone = 0,
        SinglePlayZone = 0,
        ZoneOne = 1,
        ZoneTwo = 2,
        ZoneThree = 3,
        ZoneFour = 4,
        ZoneFive = 5,
        ZoneSix = 6,
        ZoneSeven = 7,
        ZoneEight = 8,
        AllZones = 15,
        Invalid = 0xFF
    }
}
