namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Says whether a content schedule runs by week or by period. Unknown is 255.
    /// </summary>
    public enum ContentScheduleType
    {
        ByWeek,
        ByPeriod,
        Unknown = 255
    }
}
