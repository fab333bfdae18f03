namespace BRARETEC.Foundation.POS
{
    /// <summary>
    /// Debit result: succeeded, or an invalid price levels configuration.
    /// </summary>
    public enum DebitAccountResult
    {
        Succeeded,
        InvalidPricelevelsConfigurationError
    }
}
