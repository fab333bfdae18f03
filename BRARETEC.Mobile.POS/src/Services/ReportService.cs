/*
 * Queries sales and play reports from a device. Each method wraps one remote call in the base
 * class retry handler, targets the "Report" controller taken from the class name, and uses its own
 * method name as the action, so renaming a method changes the remote action it calls. Arguments
 * travel as anonymous objects whose property names become the parameter names the device receives.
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
    public class ReportService : ServiceBase, IReportService
    {
        public async Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCashier(
                JukeboxDevice device, ReportDateRange reportDateRange)
        {
            return await HandleCallTaskDispatch(async () => {
                // The generic type must match what the remote action returns: a date-range report
                // whose body is a sequence of per-cashier sales infos with detailed entries.
                return await CreateService(device).Call<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>>(
                    nameof(QuerySalesReportByCashier), new { reportDateRange });
            });
        }

        public async Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCashierDaily(
                JukeboxDevice device, ReportDateRange reportDateRange)
        {
            return await HandleCallTaskDispatch(async () => {
                // Same argument and result shape as QuerySalesReportByCashier; only the action
                // name differs.
                return await CreateService(device).Call<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>>(
                    nameof(QuerySalesReportByCashierDaily), new { reportDateRange });
            });
        }

        public async Task<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>> QuerySalesReportByCurrentCashierDaily(
                JukeboxDevice device, ReportDateRange reportDateRange)
        {
            return await HandleCallTaskDispatch(async () =>
            {
                // Again the same shape; only the action name differs from the two queries above.
                return await CreateService(device).Call<ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>>>(
                    nameof(QuerySalesReportByCurrentCashierDaily), new { reportDateRange });
            });
        }

        public async Task<List<PlayRow>> QueryPlaysByAccount(JukeboxDevice device, Guid accountId)
        {
            return await HandleCallTaskDispatch(async () =>
            {
                // The account id is sent under the name accountId, and the answer is read as a
                // list of play rows.
                return await CreateService(device).Call<List<PlayRow>>(
                    nameof(QueryPlaysByAccount), new { accountId });
            });
        }
    }
}
