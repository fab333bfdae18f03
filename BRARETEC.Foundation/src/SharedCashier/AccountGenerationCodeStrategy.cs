namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Account codes are generated as numbers or as keywords.
    /// </summary>
    public enum AccountGenerationCodeStrategy
    {
        Numeric,
        KeyWord
    }
}
