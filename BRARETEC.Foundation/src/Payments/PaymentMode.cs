namespace BRARETEC.Foundation.Payments
{
    /// <summary>
    /// Chooses whether payment is counted in credits or in money.
    /// </summary>
    public enum PaymentMode
    {
        Credits,
        Money
    }
}
