namespace BRARETEC.Foundation.Media
{
    /// <summary>
    /// Gives each weekday its own bit, from Monday 1 to Sunday 0x40, so days combine by OR. For
    /// example, Monday with Friday is 0x11.
    /// </summary>
    public enum ScheduleWeekDay
    {
        Monday = 0x0001,
        Tuesday = 0x0002,
        Wednesday = 0x0004,
        Thursday = 0x0008,
        Friday = 0x0010,
        Saturday = 0x0020,
        Sunday = 0x0040
    }
}
