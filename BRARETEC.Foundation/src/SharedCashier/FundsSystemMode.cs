namespace BRARETEC.Foundation.SharedCashier
{
    /// <summary>
    /// The funds system runs classic, with jukebox codes, or hybrid.
    /// </summary>
    public enum FundsSystemMode
    {
        Classic,
        JukeboxCodes,
        Hybrid
    }
}
