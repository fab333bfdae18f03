/*
 * Answers report queries without a device: each call returns a newly created empty report or play
 * list, whatever device, date range or account id is passed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Range;

namespace BRARETEC.Mobile.POS.Services
{
	public class ReportServiceMock: ServiceBase, IReportService
	{
	    public Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCashier(JukeboxDevice device, ReportDateRange reportDateRange)
	    {
	        // Default-constructed, so its contents are whatever the ReportByDateRangeInfo
	        // constructor sets.
	        return Task.FromResult(new ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>());
	    }

        public Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCashierDaily(JukeboxDevice device, ReportDateRange reportDateRange)
        {
            return Task.FromResult(new ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>());
        }

        public Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCurrentCashierDaily(JukeboxDevice device, ReportDateRange reportDateRange)
        {
            return Task.FromResult(new ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>());
        }

        public Task<List<PlayRow>> QueryPlaysByAccount(JukeboxDevice device, Guid accountId)
        {
            // An empty list rather than null, so callers can enumerate it directly.
            return Task.FromResult(new List<PlayRow>());
        }
    }
}
