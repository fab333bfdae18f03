namespace BRARETEC.Foundation.Reports
{
    /// <summary>
    /// Marks a report row as data (1) or as a total (2).
    /// </summary>
    public enum ReportRecordRowTpe
    {
        Data = 1,
        Total = 2,
    }
}
