namespace BRARETEC.Foundation.Player
{
    /// <summary>
    /// Gives why a title played. Values run 0 to 12, from UserSelection to Moved, with Unknown
    /// fixed at 0xFF.
    /// </summary>
    public enum ExecutionCause
    {
        UserSelection = 0,
        Promotion,
        AutoPlay,
        FreePlay,
        System,
        PlayMineFirst,
        PremiumAndPlayMineFirst,
        Premium,
        NewCatalog,
        NewCatalogAndPlayMineFirst,
        Spot,
        Recovered,
        Moved,
        Unknown = 0xFF
    }
}
