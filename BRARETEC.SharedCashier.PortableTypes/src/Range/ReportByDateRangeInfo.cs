/*
 * Pairs a report result of any type with the DateRange it covers.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes.Range
{
    public class ReportByDateRangeInfo<T>
    {
        public T Result { get; set; }
        public DateRange DateRange { get; set; }
    }
}
