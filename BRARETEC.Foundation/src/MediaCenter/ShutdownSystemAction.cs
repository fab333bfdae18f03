namespace BRARETEC.Foundation.MediaCenter
{
    /// <summary>
    /// Chooses a shutdown action, numbered from NoAction (0) to ShutdownApplication (4). StartShell
    /// jumps to 16.
    /// </summary>
    public enum ShutdownSystemAction
    {
        NoAction = 0,
        RestartMachine = 1,
        TurnOffMachine = 2,
        RestartApplication = 3,
        ShutdownApplication = 4,
        StartShell = 16
    }
}
