/*
 * Qualifies a units forecast as valid, based on unreliable statistics, or for an inactive package.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public enum ForecastUnitsResult
    {
        Valid,
        UnreliableStatistics,
        PackageIsInactive,
    }
}
