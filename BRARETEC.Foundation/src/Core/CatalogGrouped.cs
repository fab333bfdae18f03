/*
 * Chooses whether a catalog is grouped by album or by song.
 */
namespace BRARETEC.Foundation.Core
{
    public enum CatalogGrouped
    {
        Album,
        Song
    }
}
