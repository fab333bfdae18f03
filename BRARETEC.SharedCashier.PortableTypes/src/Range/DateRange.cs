/*
 * A plain pair of start and end DateTimes, with no ordering check.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes.Range
{
    public class DateRange
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
    }
}
