/*
 * Lists overall startup states, including requests for secure device migration confirmation or
 * software activation.
 */
namespace BRARETEC.Foundation.Bootstrap
{
    public enum SystemInitializationState
    {
        UnInitialized,
        ReadyForServicesInitialization,
        InitializingServices,
        Initialized,
        RequestSecureDeviceMigrationConfirmation,
        RequestSoftwareActivation,
    }
}
