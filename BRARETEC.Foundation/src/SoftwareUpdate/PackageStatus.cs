namespace BRARETEC.Foundation.SoftwareUpdate
{
    /// <summary>
    /// Package states: initialized, downloading, ready, installing, installed, failed, approved, or
    /// incompatible.
    /// </summary>
    public enum PackageStatus
    {
        Initialized,
        Downloading,
        Ready,
        Installing,
        Installed,
        Failed,
        Approved,
        Incompatible
    }
}
