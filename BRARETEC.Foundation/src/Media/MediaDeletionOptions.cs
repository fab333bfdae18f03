/*
 * Picks one deletion option: none, only from cache, or no throw when absent from cache.
 */
namespace BRARETEC.Foundation.Media
{
    public enum MediaDeletionOptions
    {
        None,
        OnlyFromCache,
        NotThrowIfNotFoundInCache
    }
}
