namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// Point of sale modes: prepaid, postpaid, and same-screen or different-screen presentation.
    /// </summary>
    public enum PointOfSaleMode
    {
        Prepaid,
        PostPaid,
        SameScreenPresentation,
        DifferentScreenPresentation
    }
}
