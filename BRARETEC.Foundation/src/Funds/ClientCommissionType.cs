namespace BRARETEC.Foundation.Funds
{
    /// <summary>
    /// Expresses a client commission as a percentage or as a fixed rent.
    /// </summary>
    public enum ClientCommissionType
    {
        Percentage,
        FixedRent
    }
}
