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
        DifferentScreenPresentation = 0x4,
        /// <summary>
        /// The named modes the cashier's menu is built from: postpaid only, both kinds, and both
        /// kinds with postpaid accounts closed on payment.
        /// </summary>
        Classic = 0x8,
        Mixed = 0x10,
        ClassicAutoclose = 0x20
    }
}
