/*
 * Says why media was deleted: manually, automatically, or because of inconsistencies.
 */
namespace BRARETEC.Foundation.Media
{
    public enum MediaDeletionCause
    {
        Manual,
        Automatic,
        Inconsistencies
    }
}
