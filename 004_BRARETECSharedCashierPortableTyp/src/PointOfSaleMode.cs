namespace BRARETEC.SharedCashier.PortableTypes
{
    /// <summary>
    /// Prepaid is 0, so it cannot be tested as a flag with a bitwise AND.
    /// </summary>
    public enum PointOfSaleMode
    {
        Prepaid = 0x0,
        PostPaid = 0x1,
        SameScreenPresentation = 0x2,
        DifferentScreenPresentation = 0x4
    }
}
