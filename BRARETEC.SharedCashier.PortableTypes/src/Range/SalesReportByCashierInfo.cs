/*
 * Sales for one cashier user: identity, a Total, and the element rows of type T; Total is stored,
 * not summed here.
 */
using System;
using System.Collections.Generic;

namespace BRARETEC.SharedCashier.PortableTypes.Range
{
    public class SalesReportByCashierInfo<T>
    {
        public Guid UserId { get; set; }
        public string Cashier { get; set; }
        public decimal Total { get; set; }
        public IEnumerable<T> Elements { get; set; }
    }
}
