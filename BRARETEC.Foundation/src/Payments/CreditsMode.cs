namespace BRARETEC.Foundation.Payments
{
    /// <summary>
    /// Chooses normal or accumulative credits mode.
    /// </summary>
    public enum CreditsMode
    {
        Normal,
        Accumulative
    }
}
