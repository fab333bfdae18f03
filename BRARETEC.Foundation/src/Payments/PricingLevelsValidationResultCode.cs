namespace BRARETEC.Foundation.Payments
{
    /// <summary>
    /// Pricing levels check result: ok, a level error, a level one error, or a money error.
    /// </summary>
    public enum PricingLevelsValidationResultCode
    {
        Ok,
        PricingLevelError,
        PricingLevelOneError,
        AmountOfMoneyError
    }
}
