/*
 * Queries sales reports from a device for a date range, grouped by cashier overall, daily, or
 * daily for the current cashier, and lists the plays for one account. All three sales queries
 * share one nested result: a date-range report wrapping per-cashier sales with detailed rows.
 */
using BRARETEC.Mobile.POS.Core;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Range;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public interface IReportService
	{
		Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCashier(JukeboxDevice device, ReportDateRange reportDateRange);

		Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCashierDaily(JukeboxDevice device, ReportDateRange reportDateRange);

		Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCurrentCashierDaily(JukeboxDevice device, ReportDateRange reportDateRange);

		Task<List<PlayRow>> QueryPlaysByAccount(JukeboxDevice device, Guid accountId);
	}
}
