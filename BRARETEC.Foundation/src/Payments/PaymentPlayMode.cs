namespace BRARETEC.Foundation.Payments
{
    /// <summary>
    /// Chooses whether plays cost credits or are free.
    /// </summary>
    public enum PaymentPlayMode
    {
        Credits,
        Free
    }
}
