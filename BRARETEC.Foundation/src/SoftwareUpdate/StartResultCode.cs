namespace BRARETEC.Foundation.SoftwareUpdate
{
    /// <summary>
    /// Install start result: no pending packages 0, started 1, or general failure 2.
    /// </summary>
    public enum StartResultCode 
    {
        NoPendingPackages = 0,
        InstallationStarted = 1,
        GeneralFailure = 2
    }
}
