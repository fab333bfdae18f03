/*
 * Builds a per-cashier sales report for a date range. OnInitialize takes a ReportDateRange from
 * the navigation arguments, and LoadData hands it, with the active device, to
 * LoadSalesReportByCashier inside HandleAsyncCall. Each row of the query result is wrapped in a
 * SalesReportByCashierItem for display, and the rows' Total values are summed. The dates shown
 * come from the range the result reports, not from the range that was requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes.Range;

namespace BRARETEC.Mobile.POS.ViewModels
{
    [AllowBackDeviceButtonViewModel(true)]
    public class DetailedSalesReportByCashierViewModel : ViewModelBase
    {
        private List<SalesReportByCashierItem> m_salesReportByCashierInfos;
        private decimal m_totalSales;
        private DateTime m_dateFrom;
        private DateTime m_dateTo;

        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }

        public IReportService ReportService { get; set; }

        public ILocalizationService LocalizationService { get; set; }

        public List<SalesReportByCashierItem> SalesReportByCashierInfos
        {
            get { return m_salesReportByCashierInfos; }
            set { SetProperty(ref m_salesReportByCashierInfos, value); }
        }

        public decimal TotalSales
        {
            get { return m_totalSales; }
            set { SetProperty(ref m_totalSales, value); }
        }

        public DateTime DateFrom
        {
            get { return m_dateFrom; }
            set { SetProperty(ref m_dateFrom, value); }
        }

        public DateTime DateTo
        {
            get { return m_dateTo; }
            set { SetProperty(ref m_dateTo, value); }
        }

        public override void OnInitialize(params object[] args)
        {
            if (args != null && args.Length != 0)
            {
                // The first argument must be a ReportDateRange or the cast throws. With no
                // arguments nothing is queried and every property keeps its default.
                var reportDateRange = (ReportDateRange)args[0];
                LoadData(reportDateRange);
            }
            
        }

        private void LoadData(ReportDateRange reportDateRange)
        {
            HandleAsyncCall(async () =>
            {
               // The active device is read inside the async lambda, so it is the device active
               // when the query actually starts.
               await LoadSalesReportByCashier(DeviceDiscoveryService.ActiveDevice, reportDateRange);
            });
        }

        private async Task LoadSalesReportByCashier(JukeboxDevice currentDevice, ReportDateRange reportDateRange)
        {
           var result= await ReportService.QuerySalesReportByCashier(currentDevice, reportDateRange);
            // A null result changes nothing, so any earlier list, total and dates stay bound.
            if (result != null)
            {
                var auxListSalesReportByCashier = new List<SalesReportByCashierItem>();

                foreach (var row in result.Result)
                {
                    auxListSalesReportByCashier.Add(new SalesReportByCashierItem(row));
                }

                this.SalesReportByCashierInfos = auxListSalesReportByCashier;

                // Summed from the raw rows rather than the wrapped items. For example, cashier
                // totals of 120.00 and 80.50 give 200.50. An empty Result gives an empty list and
                // a total of 0.
                this.TotalSales = result.Result.Sum(s => s.Total);
                this.DateFrom = result.DateRange.DateFrom;
                this.DateTo = result.DateRange.DateTo;
            }
        }
    }
}
