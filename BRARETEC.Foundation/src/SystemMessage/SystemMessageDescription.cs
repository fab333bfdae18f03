namespace BRARETEC.Foundation.SystemMessage
{
    /// <summary>
    /// Describes a system message's content: repository, expiry and grace warnings,
    /// close-to-expiration details, emergency mode, suspension, price levels, or empty catalog.
    /// None is zero.
    /// </summary>
    public enum SystemMessageDescription
    {
        None,
        RepositoryInconsistentWarning,
        ExpiredError,
        GraceTimeWarning,
        CloseToExpirationInformation,
        CloseToExpirationDateInformation,
        CloseToExpirationDetailsInformation,
        EmergencyModeWarning,
        SuspendedError,
        InvalidPriceLevelsConfigurationError,
        NoContentToShowInCatalogError
    }
}
