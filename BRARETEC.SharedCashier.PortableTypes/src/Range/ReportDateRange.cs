/*
 * Preset report periods numbered from 1, so Today is 1 and LastMonth is 8.
 */
namespace BRARETEC.SharedCashier.PortableTypes.Range
{
    public enum ReportDateRange
    {
        Today = 1,
        Yesterday,

        CurrentWeek,
        LastWeek,
        
        CurrentFortnight,
        LastFortnight,

        CurrentMonth,
        LastMonth
    }
}
