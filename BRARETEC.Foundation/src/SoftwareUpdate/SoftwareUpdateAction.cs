namespace BRARETEC.Foundation.SoftwareUpdate
{
    /// <summary>
    /// Software update actions and progress stages. Rollback and backup each have a requested,
    /// in-progress and completed form. NoAction is zero, and values follow declaration order.
    /// </summary>
    public enum SoftwareUpdateAction
    {
        NoAction,
        UpdateAvailable,
        UpdateImmediately,
        InstallingUpdate,
        SuccessUpdateInstalled,
        FailedUpdateInstallation,
        RollBackUpdate,
        RollingBackUpdate,
        RolledBackUpdate,
        BackUpVersion,
        BackingUpVersion,
        BackedUpVersion,
        RestartMachine,
        InstallUpdate,
        SuccessSetupRollback,
        FailedSetupRollback,
    }
}
