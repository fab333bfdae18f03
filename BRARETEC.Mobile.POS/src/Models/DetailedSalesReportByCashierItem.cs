/*
 * Observable row for one entry in a cashier's detailed sales report, filled from the matching
 * report record and held as a child of the cashier's summary item.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.SharedCashier.PortableTypes;
using System;

namespace BRARETEC.Mobile.POS.Models
{
    public class DetailedSalesReportByCashierItem : ObservableItem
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
