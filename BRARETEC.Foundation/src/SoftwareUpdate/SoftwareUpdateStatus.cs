namespace BRARETEC.Foundation.SoftwareUpdate
{
    /// <summary>
    /// Update status: downloading, ready, installed, failed install, no version, or other.
    /// </summary>
    public enum SoftwareUpdateStatus
    {
        Downloading,
        Ready,
        Installed,
        FailedInstall,
        NoneVersion,
        Other,
    }
}
