namespace BRARETEC.Foundation.Filters
{
    /// <summary>
    /// Names catalog filter changes: updated, removed, or applied.
    /// </summary>
    public enum MediaCatalogFiltersNotification
    {
        FiltersUpdated,
        FiltersRemoved,
        FiltersApplied
    }
}
