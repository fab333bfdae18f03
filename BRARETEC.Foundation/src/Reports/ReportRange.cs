namespace BRARETEC.Foundation.Reports
{
    /// <summary>
    /// Report span: from beginning 0, by period 1, or LastRest 2.
    /// </summary>
    public enum ReportRange
    {
        FromBeginning = 0,
        ByPeriod = 1,
        LastRest = 2,
    }
}
