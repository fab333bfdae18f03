/*
 * Reports a machine setup outcome: success, or a user or machine-credential failure.
 */
namespace BRARETEC.Foundation.CloudSynch
{
    public enum MachineSetupStatus
    {
        Success,
        UserNotAuthenticated,
        UserNotAuthorized,
        InvalidMachineCredentials
    }
}
