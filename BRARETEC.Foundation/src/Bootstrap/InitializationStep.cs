/*
 * Names the startup stages, one per subsystem, from infrastructure through display management.
 * Members take implicit values 0 to 20 in declaration order. Inserting a member therefore shifts
 * every later value and any stored or compared number.
 */
namespace BRARETEC.Foundation.Bootstrap
{
    public enum InitializationStep
    {
        InitializingInfrastructure,
        InitializingConfiguration,
        InitializingGlobalization,
        InitializingEventsLog,
        InitializingLifeCycleManager,
        InitializingCore,
        InitializingHardware,
        InitializingContentRights,
        InitializingLogs,
        InitializingSoftware,
        InitializingMediaRepository,
        InitializingMediaCatalog,
        InitializingMediaSearch,
        InitializingAccessControl,
        InitializingMediaPlayer,
        InitializingSharedCashier,
        InitializingPayments,
        InitializingMediaCenter,
        InitializingCloudSynch,
        InitializingLocalServices,
        InitializingDisplayManager
    }
}
