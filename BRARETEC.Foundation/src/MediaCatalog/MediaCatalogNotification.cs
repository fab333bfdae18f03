namespace BRARETEC.Foundation.MediaCatalog
{
    /// <summary>
    /// Catalog notices: a regeneration request, and regeneration completed.
    /// </summary>
    public enum MediaCatalogNotification
    {
        RequestCatalogRegeneration,
        CatalogRegenerated,
    }
}
