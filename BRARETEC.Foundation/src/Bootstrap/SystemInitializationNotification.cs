/*
 * Marks startup progress: starting, initializing each service, and finishing.
 */
namespace BRARETEC.Foundation.Bootstrap
{
    public enum SystemInitializationNotification
    {
        StartingInitialization,
        InitializingService,
        FinishingInitialization
    }
}
