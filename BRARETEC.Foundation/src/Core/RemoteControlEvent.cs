/*
 * Names remote-control commands by numeric code. The first ten take 0 to 9 implicitly. Later runs
 * restart at explicit values such as 12 and 22, leaving 10, 11 and 17 to 21 unnamed.
 */
namespace BRARETEC.Foundation.Core
{
    public enum RemoteControlEvent
    {
        Unknown,
        VolumeUpIR,
        VolumeDownIR,
        MuteIR,

        VolumeUp = 4,
        VolumeDown,
        Mute,
        Cancel,
        CancelAll = 8,
        TouchScreenCalibration,
        ZoneUp = 12,
        ZoneDown,
        PauseAll,
        SelectAllZones,
        IRShutDown,

        Shutdown = 22,
        RemoteControlCredits = 24,
        CustomKeyA = 24,
        CustomKeyB = 26,
        CustomKeyC = 27,
        AudioConsole = 28
    }
}
