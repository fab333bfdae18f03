/*
 * Shows one cashier's sales report for a date range on the active device. OnInitialize takes a
 * ReportDateRange as its first argument and hands it to LoadData, which runs the query through
 * HandleAsyncCall. When a result comes back, each returned row is wrapped in a
 * SalesReportByCashierItem, the rows' Total values are summed into TotalSales, and DateFrom and
 * DateTo are taken from the range in the result rather than the one that was requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes.Range;
using BRARETEC.Mobile.POS.Models;
using System.Threading.Tasks;
 

namespace BRARETEC.Mobile.POS.ViewModels 
{
	[AllowBackDeviceButtonViewModel(true)]
    public class SalesReportByCurrentCashierViewModel : ViewModelBase
    {
        #region Properties

        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }
        public IReportService ReportService { get; set; }
        public ILocalizationService LocalizationService { get; set; }

        private List<SalesReportByCashierItem> m_salesReportByCashierInfos;
        public List<SalesReportByCashierItem> SalesReportByCashierInfos
        {
            get { return m_salesReportByCashierInfos; }
            set
            {
                SetProperty(ref m_salesReportByCashierInfos, value, "SalesReportByCashierInfos");
            }
        }

        private Decimal m_totalSales;
        public Decimal TotalSales
        {
            get { return m_totalSales; }
            set
            {
                SetProperty(ref m_totalSales, value, "TotalSales");
            }
        }

        private DateTime m_dateFrom;
        public DateTime DateFrom
        {
            get { return m_dateFrom; }
            set
            {
                SetProperty(ref m_dateFrom, value, "DateFrom");
            }
        }

        private DateTime m_dateTo;
        public DateTime DateTo
        {
            get { return m_dateTo; }
            set
            {
                SetProperty(ref m_dateTo, value, "DateTo");
            }
        }

        private string m_cashierName;
        public string CashierName
        {
            get { return m_cashierName; }
            set
            {
                SetProperty(ref m_cashierName, value, "CashierName");
            }
        }

        #endregion

        #region Methods

        public override void OnInitialize(params Object[] args)
        {     
            if (args != null && args.Length > 0)
            {
                // The cast throws InvalidCastException if the first argument is not a
                // ReportDateRange; with no arguments nothing is loaded and the properties keep
                // their defaults.
                var salesCashierRange = (ReportDateRange)args[0];
                LoadData(salesCashierRange);
            }
        }

        void LoadData(ReportDateRange reportDateRange)
        {
            // The device is read here, outside the lambda, so the query uses the device that was
            // active when loading began even if ActiveDevice changes while the call is awaited.
            var activeDevice = DeviceDiscoveryService.ActiveDevice;
            HandleAsyncCall(async () =>
            {
                await LoadSalesReportByCashier(activeDevice, reportDateRange);
            });       
        }

        private async Task LoadSalesReportByCashier(JukeboxDevice currentDevice, ReportDateRange reportDateRange)
        {            
            var result = await ReportService.QuerySalesReportByCurrentCashierDaily(currentDevice, reportDateRange);

            // A null result leaves the previous list, total and dates untouched.
            if (result != null)
            {
                var salesReportCashierItems = new List<SalesReportByCashierItem>();

                foreach (var item in result.Result)
                {
                    salesReportCashierItems.Add(new SalesReportByCashierItem(item));
                }

                SalesReportByCashierInfos = salesReportCashierItems;
                // For example, rows with Total 10.50 and 4.25 give 14.75; an empty result gives 0.
                TotalSales = result.Result.Sum(s => s.Total);
                // The dates come from the service's answer, so the screen shows the range actually
                // queried.
                DateFrom = result.DateRange.DateFrom;
                DateTo = result.DateRange.DateTo;
            }
        }

        #endregion

    }
}
