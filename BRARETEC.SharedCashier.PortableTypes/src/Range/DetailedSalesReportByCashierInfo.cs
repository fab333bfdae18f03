/*
 * One sale line in a cashier report: when it happened, the account code and venue location, the
 * amount, and whether the account was prepay or postpay.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes.Range
{
    public class DetailedSalesReportByCashierInfo
    {
        public DateTime Date { get; set; }
        public string Code { get; set; }
        public string Area { get; set; }
        public string Place { get; set; }
        public int Ordinal { get; set; }
        public decimal Ammount { get; set; }
        public AccountType AccountType { get; set; }
    }
}
