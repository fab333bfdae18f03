namespace BRARETEC.Foundation.Reports
{
    /// <summary>
    /// Has one result: an invalid dates range.
    /// </summary>
    public enum ReportsEventsResult
    {
        InvalidDatesRange,
    }
}
