namespace BRARETEC.Foundation.SystemMessage
{
    /// <summary>
    /// Classifies system messages by source, from repository and disk space through services,
    /// database, alerts, lockdown, cash account, web service, and welcome. None is zero.
    /// </summary>
    public enum SystemMessageType
    {
        None,
        RepositoryInconsistent,
        NotEnoughDiskSpace,
        ContentServices,
        Database,
        LogErrors,
        ForceToDeleteTitles,
        ACSServices,
        PriceLevels,
        EmptyCatalog,
        Notification,
        Alert,
        Lockdown,
        CashAccount,
        WebService,
        WelcomeMessage
    }
}
