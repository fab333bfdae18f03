/*
 * Totals over a date span, split into prepay, postpay and combined, plus a parallel Con set of the
 * same three; none are computed here.
 */
using System;

namespace BRARETEC.SharedCashier.PortableTypes
{
    public class AccountTransactionConsolidationInfo
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public decimal TotalPrePay { get; set; }

        public decimal TotalPosPay { get; set; }

        public decimal TotalPay { get; set; }

        public decimal TotalPrePayCon { get; set; }

        public decimal TotalPosPaycon { get; set; }

        public decimal TotalPayCon { get; set; }
    }
}
