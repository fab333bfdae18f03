namespace BRARETEC.Foundation.Funds
{
    /// <summary>
    /// Gives the result of registering a funds collection: ok, or already collected.
    /// </summary>
    public enum RegisterFundsCollectionResult
    {
        Ok,
        FundsAlreadyCollected
    }
}
