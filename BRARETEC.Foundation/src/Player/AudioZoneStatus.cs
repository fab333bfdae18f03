namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Each zone has its own bit, so zones combine. StereoZone and SinglePlayZone share bit 1, and
    /// ZoneOne to ZoneEight take 2 to 0x100.
    /// </summary>
    public enum AudioZoneStatus : int
    {
        None = 0,
        StereoZone = 0x00000001,
        SinglePlayZone = 0x00000001,
        ZoneOne = 0x00000002,
        ZoneTwo = 0x00000004,
        ZoneThree = 0x00000008,
        ZoneFour = 0x00000010,
        ZoneFive = 0x00000020,
        ZoneSix = 0x00000040,
        ZoneSeven = 0x00000080,
        ZoneEight = 0x00000100,
    }
}
