/*
 * Names catalog counter kinds numbered 1 to 5, with Total last.
 */
namespace BRARETEC.Foundation.Media
{
    public enum MediaCatalogCounterType
    {
        Audio = 1,
        Video = 2,
        Karaoke = 3,
        Spot = 4,
        Total = 5
    }
}
