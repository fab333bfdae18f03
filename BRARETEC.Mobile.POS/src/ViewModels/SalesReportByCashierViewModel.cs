/*
 * Shows the consolidated sales-by-cashier report for one date range. OnInitialize takes the range
 * from its first argument, LoadData runs the query for the active device through HandleAsyncCall,
 * and the response fills the item list, the sales total and the date bounds. Nothing is loaded
 * when no argument is given.
 */
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.SharedCashier.PortableTypes.Range;
using System.Linq;

namespace BRARETEC.Mobile.POS.ViewModels
{
    [AllowBackDeviceButtonViewModel]
    public class SalesReportByCashierViewModel : ViewModelBase
    {

        public IDeviceDiscoveryService DeviceDiscoveryService
        {
            get;
            set;
        }

        public IReportService ReportService
        {
            get;
            set;
        }

        public ILocalizationService LocalizationService
        {
            get;
            set;
        }


        private List<SalesReportByCashierItem> m_salesReportByCashierInfos;

        public List<SalesReportByCashierItem> SalesReportByCashierInfos
        {
            get { return m_salesReportByCashierInfos; }
            set { SetProperty(ref m_salesReportByCashierInfos, value); }
        }

        /// <summary>
        /// Sum of Total over every returned row; the sum over an empty result is 0.
        /// </summary>
        private decimal m_totalSales;

        public decimal TotalSales
        {
            get { return m_totalSales; }
            set { SetProperty(ref m_totalSales, value); }
        }

        /// <summary>
        /// Taken from the response's DateRange, not computed locally from the requested
        /// ReportDateRange.
        /// </summary>
        private DateTime m_dateFrom;

        public DateTime DateFrom
        {
            get { return m_dateFrom; }
            set { SetProperty(ref m_dateFrom, value); }
        }

        private DateTime m_dateTo;

        public DateTime DateTo
        {
            get { return m_dateTo; }
            set { SetProperty(ref m_dateTo, value); }
        }

        public override void OnInitialize(params object[] args)
        {
            if (args != null && args.Length != 0)
            {
                // args[0] must be a ReportDateRange, otherwise this cast throws an
                // InvalidCastException.
                var reportDateRange = (ReportDateRange)args[0];
                LoadData(reportDateRange);
            }
        }

        private void LoadData(ReportDateRange reportDateRange)
        {
            HandleAsyncCall(async () => await LoadSalesReportByCashier(DeviceDiscoveryService.ActiveDevice, reportDateRange));
        }

        private async Task LoadSalesReportByCashier(JukeboxDevice currentDevice, ReportDateRange reportDateRange)
        {
            var salesReportByCashierInfos = await ReportService.QuerySalesReportByCashierDaily(currentDevice, reportDateRange);
            // A null response leaves the list, total and dates from any previous load unchanged.
            if (salesReportByCashierInfos != null)
            {
                var result = new List<SalesReportByCashierItem>();
                // Each raw row is wrapped in a SalesReportByCashierItem, and the list is fully
                // built before the property is set.
                foreach (var item in salesReportByCashierInfos.Result)
                {
                    result.Add(new SalesReportByCashierItem(item));
                }
                SalesReportByCashierInfos = result;

                // Example: rows with totals 12.50 and 7.25 give a TotalSales of 19.75.
                TotalSales = salesReportByCashierInfos.Result.Sum(s => s.Total);

                DateFrom = salesReportByCashierInfos.DateRange.DateFrom;
                DateTo = salesReportByCashierInfos.DateRange.DateTo;

            }
        }

    }
}
