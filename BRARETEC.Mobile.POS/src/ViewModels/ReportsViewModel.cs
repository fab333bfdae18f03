/*
 * Presents the report menu and, once a report is picked, a list of date ranges; choosing a range
 * navigates to that report's view model with the range as the argument. OnInitialize builds
 * ReportOptionModels from the active device's AuthorizedPolicies and RangesReport from eight fixed
 * ranges, each bound to its own command. Selecting a report stores it in
 * m_currentReportOptionModel and sets AskReportOption, and the range commands depend on that
 * stored selection. Cancel clears AskReportOption but not the selection. The range handlers differ
 * only in the ReportDateRange value they pass to OpenReport.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.SystemMessages;
using BRARETEC.SharedCashier.PortableTypes.Events;
using BRARETEC.SharedCashier.PortableTypes.Security;
using BRARETEC.SharedCashier.PortableTypes.Range;
using System;

namespace BRARETEC.Mobile.POS.ViewModels
{
    public class ReportsViewModel : ViewModelBase
    {
        /// <summary>
        /// ActiveDevice supplies the policies read in LoadReportsMenu, so this must be set before
        /// OnInitialize.
        /// </summary>
        public IDeviceDiscoveryService DeviceDiscoveryService
        {
            get;
            set;
        }

        public ICommand ReportOptionSelectedCommand
        {
            get;
            set;
        }

        public ICommand RangeReportTodayCommand
        {
            get;
            set;
        }

        public ICommand RangeReportYesterdayCommand
        {
            get;
            set;
        }

        public ICommand RangeReportCurrentWeekCommand
        {
            get;
            set;
        }

        public ICommand RangeReportLastWeekCommand
        {
            get;
            set;
        }

        public ICommand RangeReportCurrentFortnightCommand
        {
            get;
            set;
        }

        public ICommand RangeReportLastFortnightCommand
        {
            get;
            set;
        }

        public ICommand RangeReportCurrentMonthCommand
        {
            get;
            set;
        }

        public ICommand RangeReportLastMonthCommand
        {
            get;
            set;
        }

        public ICommand CancelCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Set by OnReportOptionSelected and read by every range handler; it stays null until a
        /// report option is selected.
        /// </summary>
        private ReportOptionModel m_currentReportOptionModel;
        private List<ReportOptionModel> m_reportOptionModels;

        public List<ReportOptionModel> ReportOptionModels
        {
            get { return m_reportOptionModels; }
            set { SetProperty(ref m_reportOptionModels, value); }
        }

        /// <summary>
        /// Set true when a report option is selected and false on Cancel, marking that a date range
        /// is awaited.
        /// </summary>
        private bool m_askReportOption;

        public bool AskReportOption
        {
            get { return m_askReportOption; }
            set { SetProperty(ref m_askReportOption, value); }
        }

        private List<ContextMenuItemModel> m_rangesReport;

        public List<ContextMenuItemModel> RangesReport
        {
            get { return m_rangesReport; }
            set { SetProperty(ref m_rangesReport, value); }
        }
        
        /// <summary>
        /// The range commands must exist before OnInitialize, because LoadRangesReport stores these
        /// same instances in the menu items.
        /// </summary>
        public ReportsViewModel()
        {
            ReportOptionSelectedCommand = new DelegateCommand<object>(OnReportOptionSelected);
            RangeReportTodayCommand = new DelegateCommand<object>(OnRangeReportToday);
            RangeReportYesterdayCommand = new DelegateCommand<object>(OnRangeReportYesterday);
            RangeReportCurrentWeekCommand = new DelegateCommand<object>(OnRangeReportCurrentWeek);
            RangeReportLastWeekCommand = new DelegateCommand<object>(OnRangeReportLastWeek);
            RangeReportCurrentFortnightCommand = new DelegateCommand<object>(OnRangeReportCurrentFortnight);
            RangeReportLastFortnightCommand = new DelegateCommand<object>(OnRangeReportLastFortnight);
            RangeReportCurrentMonthCommand = new DelegateCommand<object>(OnRangeReportCurrentMonth);
            RangeReportLastMonthCommand = new DelegateCommand<object>(OnRangeReportLastMonth);
            CancelCommand = new DelegateCommand<object>(OnCancelAction);
        }

        /// <summary>
        /// Both menus are rebuilt on each initialization, so a policy change on the active device
        /// shows up the next time the screen is initialized.
        /// </summary>
        public override void OnInitialize(params object[] args)
        {
            LoadReportsMenu();
            LoadRangesReport();
        }
        
        /// <summary>
        /// Each range handler below passes its fixed range together with the stored selection; the
        /// parameter from the binding is unused.
        /// </summary>
        private void OnRangeReportToday(object obj)
        {   
            ReportDateRange reportDateRange = ReportDateRange.Today;
            OpenReport(reportDateRange, m_currentReportOptionModel);
        }

        private void OnRangeReportYesterday(object obj)
        {   
            ReportDateRange reportDateRange = ReportDateRange.Yesterday;
            OpenReport(reportDateRange, m_currentReportOptionModel);

        }

        private void OnRangeReportCurrentWeek(object obj)
        {   
            ReportDateRange reportDateRange = ReportDateRange.CurrentWeek;
            OpenReport(reportDateRange, m_currentReportOptionModel);
        }

        private void OnRangeReportLastWeek(object obj)
        {   
            ReportDateRange reportDateRange = ReportDateRange.LastWeek;
            OpenReport(reportDateRange, m_currentReportOptionModel);
        }

        private void OnRangeReportCurrentFortnight(object obj)
        {
            ReportDateRange reportDateRange = ReportDateRange.CurrentFortnight;
            OpenReport(reportDateRange, m_currentReportOptionModel);
        }

        private void OnRangeReportLastFortnight(object obj)
        {   
            ReportDateRange reportDateRange = ReportDateRange.LastFortnight;
            OpenReport(reportDateRange, m_currentReportOptionModel);
        }

        private void OnRangeReportCurrentMonth(object obj)
        {   
            ReportDateRange reportDateRange = ReportDateRange.CurrentMonth;
            OpenReport(reportDateRange, m_currentReportOptionModel);
        }

        private void OnRangeReportLastMonth(object obj)
        {
            ReportDateRange reportDateRange = ReportDateRange.LastMonth;
            OpenReport(reportDateRange, m_currentReportOptionModel);
        }

        /// <summary>
        /// async void, so the command returns before navigation finishes. The cast expects Option
        /// to hold a view-model Type such as those passed to ReportOptionModel in LoadReportsMenu;
        /// the range becomes the navigation argument, which SalesReportByCashierViewModel expects
        /// as args[0] in OnInitialize.
        /// </summary>
        private async void OpenReport(ReportDateRange reportDateRange, ReportOptionModel reportOptionModel)
        {
            await NavigationService.NavigateTo((Type)reportOptionModel.Option, reportDateRange);
        }

        private void LoadReportsMenu()
        {
            // The order of adding fixes the menu order: consolidated, detailed, then current
            // cashier.
            var reportOptions = new List<ReportOptionModel>();
            // HasFlag tests a bit in the policy flags. Both consolidated and detailed reports need
            // AccountsReportsByCashier.
            if (DeviceDiscoveryService.ActiveDevice.AuthorizedPolicies.HasFlag(SecurityPolicies.AccountsReportsByCashier))
                reportOptions.Add(new ReportOptionModel(typeof(SalesReportByCashierViewModel), Reports.ConsolidatedSalesByCashier, Strings.ReportsConsolidatedSalesByCashierDescription, "Report"));

            if (DeviceDiscoveryService.ActiveDevice.AuthorizedPolicies.HasFlag(SecurityPolicies.AccountsReportsByCashier))
                reportOptions.Add(new ReportOptionModel(typeof(DetailedSalesReportByCashierViewModel), Reports.DetailedSalesByCashier, Strings.ReportsDetailedSalesByCashierDescription, "Report"));

            // For a device holding AccountsReportsBySalesAgent alone, the current-cashier report
            // is the only option; with neither flag the list is empty.
            if (DeviceDiscoveryService.ActiveDevice.AuthorizedPolicies.HasFlag(SecurityPolicies.AccountsReportsByCashier) ||
                DeviceDiscoveryService.ActiveDevice.AuthorizedPolicies.HasFlag(SecurityPolicies.AccountsReportsBySalesAgent))
                reportOptions.Add(new ReportOptionModel(typeof(SalesReportByCurrentCashierViewModel), Reports.SalesByCurrentCashier, Strings.ReportsSalesByCurrentCashierDescription, "Report"));

            // A new list replaces the old one through the setter each time rather than being
            // changed in place.
            ReportOptionModels = reportOptions;
        }

        private void LoadRangesReport()
        {
            // Eight entries, one per range used here, each pairing the range with its command; the
            // middle argument is null for all of them.
            var contextMenuItems = new List<ContextMenuItemModel>();
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.Today, null, RangeReportTodayCommand));
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.Yesterday, null, RangeReportYesterdayCommand));
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.CurrentWeek, null, RangeReportCurrentWeekCommand));
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.LastWeek, null, RangeReportLastWeekCommand));
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.CurrentFortnight, null, RangeReportCurrentFortnightCommand));
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.LastFortnight, null, RangeReportLastFortnightCommand));
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.CurrentMonth, null, RangeReportCurrentMonthCommand));
            contextMenuItems.Add(new ContextMenuItemModel(ReportDateRange.LastMonth, null, RangeReportLastMonthCommand));
            
            RangesReport = contextMenuItems;
        }

        private void OnReportOptionSelected(object obj)
        {
            // The `as` cast yields null for any other parameter type; the range commands need a
            // non-null selection here, since OpenReport reads its Option.
            m_currentReportOptionModel = obj as ReportOptionModel;
            AskReportOption = true;

        }
        
        /// <summary>
        /// Cancel only hides the range choice; the stored selection is kept until another report is
        /// picked.
        /// </summary>
        private void OnCancelAction(object item)
        {
            InvalidState();
        }
        
        private void InvalidState()
        {
            AskReportOption = false;
        }
    }
}
