namespace BRARETEC.Foundation.SoftwareUpdate
{
    /// <summary>
    /// Package events: downloaded, installed, installation failed, backup, or rollback.
    /// </summary>
    public enum PackageEventType
    {
        Downloaded,
        Installed,
        FailInstallation,
        Backup,
        Rollback
    }
}
