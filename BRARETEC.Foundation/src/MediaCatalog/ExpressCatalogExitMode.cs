namespace BRARETEC.Foundation.MediaCatalog
{
    /// <summary>
    /// Chooses when the express catalog exits: on song selection, zero credits, or reset.
    /// </summary>
    public enum ExpressCatalogExitMode
    {
        OnSongSelection,
        OnZeroCredits,
        OnResetPressed
    }
}
