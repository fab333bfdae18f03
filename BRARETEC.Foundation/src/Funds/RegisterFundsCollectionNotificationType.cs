namespace BRARETEC.Foundation.Funds
{
    /// <summary>
    /// Tells whether a funds collection registration notice reports success or an error.
    /// </summary>
    public enum RegisterFundsCollectionNotificationType
    {
        Success,
        Error
    }
}
