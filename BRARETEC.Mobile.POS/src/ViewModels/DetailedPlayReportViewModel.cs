/*
 * Shows the plays recorded for one account. OnInitialize takes an account model from the
 * navigation arguments, copies its area and ordinal for display, and calls LoadData. LoadData
 * reads the active device and passes it, with the account id, to LoadPlaysByAccount inside
 * HandleAsyncCall. That method queries the report service and fills the bound list, total and play
 * count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.ViewModels
{
    [AllowBackDeviceButtonViewModel(true)]
    public class DetailedPlayReportViewModel : ViewModelBase
    {
        private List<PlayRow> m_playsByAccount;
        private decimal m_totalSales;
        private int m_playCount;

        public IReportService ReportService { get; set; }

        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }

        public List<PlayRow> PlaysByAccount
        {
            get { return m_playsByAccount; }
            set { SetProperty(ref m_playsByAccount, value); }
        }

        public decimal TotalSales
        {
            get { return m_totalSales; }
            set
            {
                SetProperty(ref m_totalSales, value);
            }
        }

        public int PlayCount
        {
            get { return m_playCount; }
            set
            {
                SetProperty(ref m_playCount, value);
            }
        }


        private string m_areaName;

        public string AreaName
        {
            get { return m_areaName; }
            set { SetProperty(ref m_areaName, value); }
        }

        private int m_ordinalPlace;

        public int OrdinalPlace
        {
            get { return m_ordinalPlace; }
            set { SetProperty(ref m_ordinalPlace, value); }
        }


        /// <summary>
        /// Expects an AccountInfoModel as the first argument, and any other type makes the cast
        /// throw. With null or empty args no labels are set and no query runs.
        /// </summary>
        public override void OnInitialize(params object[] args)
        {
            if (args != null && args.Length != 0)
            {
                var accountInfo = (AccountInfoModel)args[0];
                this.AreaName = accountInfo.Area;
                this.OrdinalPlace = accountInfo.Ordinal;
                LoadData(accountInfo.Id);
            }

        }

        private void LoadData(Guid accountId)
        {
            // The active device is read once, before the async work starts, so the query targets
            // the device that was active when LoadData was called.
            var currentDevice = DeviceDiscoveryService.ActiveDevice;
            HandleAsyncCall(async () =>
            {
                await LoadPlaysByAccount(currentDevice, accountId);
            });
        }

        private async Task LoadPlaysByAccount(JukeboxDevice currentDevice, Guid accountId)
        {
            var result = await ReportService.QueryPlaysByAccount(currentDevice, accountId);

            // Totals are recomputed only for a non-null result. For example, plays paid 1.50, 2.00
            // and 0.50 give TotalSales 4.00 and PlayCount 3. A null result leaves both at their
            // previous values.
            if (result != null)
            {
                this.TotalSales = result.Sum(x => x.PaidMoney);
                this.PlayCount = result.Count;
            }

            // Assigned even when the result is null, so the bound list is cleared while the totals
            // above stay as they were.
            this.PlaysByAccount = result;
        }
    }
}
