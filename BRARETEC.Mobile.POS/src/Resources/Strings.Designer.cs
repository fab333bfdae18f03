namespace BRARETEC.Mobile.POS.Resources
{
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Strings.resx (English, the neutral culture) and Strings.es.resx.
    /// Written by hand in the shape of a ResXFileCodeGenerator output: add a property here for
    /// every key added to the resx files. Keys built at run time (an enum type name followed by
    /// the member name, "AlertCommand_" + option) are read through ResourceManager.
    /// </summary>
    public class Strings
    {
        private static ResourceManager s_resourceManager;

        /// <summary>
        /// The resources embedded as BRARETEC.Mobile.POS.Resources.Strings.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (s_resourceManager == null)
                {
                    s_resourceManager = new ResourceManager("BRARETEC.Mobile.POS.Resources.Strings", typeof(Strings).GetTypeInfo().Assembly);
                }
                return s_resourceManager;
            }
        }

        /// <summary>
        /// The culture of the lookups made through the properties below; null means the current
        /// UI culture of the thread.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>Postpaid</summary>
        public static string AccountTypePosPay => ResourceManager.GetString("AccountTypePosPay", Culture);

        /// <summary>Prepaid</summary>
        public static string AccountTypePrePay => ResourceManager.GetString("AccountTypePrePay", Culture);

        /// <summary>OK</summary>
        public static string AlertCommand_OK => ResourceManager.GetString("AlertCommand_OK", Culture);

        /// <summary>Cancel</summary>
        public static string AlertCommand_Cancel => ResourceManager.GetString("AlertCommand_Cancel", Culture);

        /// <summary>Yes</summary>
        public static string AlertCommand_Yes => ResourceManager.GetString("AlertCommand_Yes", Culture);

        /// <summary>No</summary>
        public static string AlertCommand_No => ResourceManager.GetString("AlertCommand_No", Culture);

        /// <summary>Retry</summary>
        public static string AlertCommand_Retry => ResourceManager.GetString("AlertCommand_Retry", Culture);

        /// <summary>Balance</summary>
        public static string Balance => ResourceManager.GetString("Balance", Culture);

        /// <summary>Account</summary>
        public static string DetailSaleCashierLayout_Account => ResourceManager.GetString("DetailSaleCashierLayout_Account", Culture);

        /// <summary>Area</summary>
        public static string DetailSaleCashierLayout_Area => ResourceManager.GetString("DetailSaleCashierLayout_Area", Culture);

        /// <summary>Place</summary>
        public static string DetailSaleCashierLayout_Place => ResourceManager.GetString("DetailSaleCashierLayout_Place", Culture);

        /// <summary>Sales</summary>
        public static string DetailSaleCashierLayout_Sales => ResourceManager.GetString("DetailSaleCashierLayout_Sales", Culture);

        /// <summary>English</summary>
        public static string English => ResourceManager.GetString("English", Culture);

        /// <summary>Español</summary>
        public static string Spanish => ResourceManager.GetString("Spanish", Culture);

        /// <summary>Expired</summary>
        public static string Expired => ResourceManager.GetString("Expired", Culture);

        /// <summary>Overdraft</summary>
        public static string Overdraft => ResourceManager.GetString("Overdraft", Culture);

        /// <summary>Unpaid</summary>
        public static string UnPaid => ResourceManager.GetString("UnPaid", Culture);

        /// <summary>Unused</summary>
        public static string UnUsed => ResourceManager.GetString("UnUsed", Culture);

        /// <summary>Pay</summary>
        public static string PospaidAccount_Pay => ResourceManager.GetString("PospaidAccount_Pay", Culture);

        /// <summary>Pay and close</summary>
        public static string PospaidAccount_PayAndClose => ResourceManager.GetString("PospaidAccount_PayAndClose", Culture);

        /// <summary>View code</summary>
        public static string PospaidAccount_ViewCode => ResourceManager.GetString("PospaidAccount_ViewCode", Culture);

        /// <summary>Hide code</summary>
        public static string PospaidAccount_HideCode => ResourceManager.GetString("PospaidAccount_HideCode", Culture);

        /// <summary>Consumption details</summary>
        public static string PospaidAccount_DetailsConsumption => ResourceManager.GetString("PospaidAccount_DetailsConsumption", Culture);

        /// <summary>Open account|Open an account for {0} {1}?</summary>
        public static string PospaidAccount_ConfirmOpen => ResourceManager.GetString("PospaidAccount_ConfirmOpen", Culture);

        /// <summary>Pay and close|Pay and close the account of {0} {1}?</summary>
        public static string PospaidAccount_ConfirmClose => ResourceManager.GetString("PospaidAccount_ConfirmClose", Culture);

        /// <summary>Account options</summary>
        public static string PospaidAccount_Options => ResourceManager.GetString("PospaidAccount_Options", Culture);

        /// <summary>Subtotal</summary>
        public static string ReportHeader_SubTotal => ResourceManager.GetString("ReportHeader_SubTotal", Culture);

        /// <summary>Consolidated sales by cashier</summary>
        public static string ReportsConsolidatedSalesByCashier => ResourceManager.GetString("ReportsConsolidatedSalesByCashier", Culture);

        /// <summary>Detailed sales by cashier</summary>
        public static string ReportsDetailedSalesByCashier => ResourceManager.GetString("ReportsDetailedSalesByCashier", Culture);

        /// <summary>My sales</summary>
        public static string ReportsSalesByCurrentCashier => ResourceManager.GetString("ReportsSalesByCurrentCashier", Culture);

        /// <summary>Total sales of each cashier, day by day</summary>
        public static string ReportsConsolidatedSalesByCashierDescription => ResourceManager.GetString("ReportsConsolidatedSalesByCashierDescription", Culture);

        /// <summary>Every sale of each cashier</summary>
        public static string ReportsDetailedSalesByCashierDescription => ResourceManager.GetString("ReportsDetailedSalesByCashierDescription", Culture);

        /// <summary>Your own sales, day by day</summary>
        public static string ReportsSalesByCurrentCashierDescription => ResourceManager.GetString("ReportsSalesByCurrentCashierDescription", Culture);

        /// <summary>Today</summary>
        public static string ReportDateRangeToday => ResourceManager.GetString("ReportDateRangeToday", Culture);

        /// <summary>Yesterday</summary>
        public static string ReportDateRangeYesterday => ResourceManager.GetString("ReportDateRangeYesterday", Culture);

        /// <summary>This week</summary>
        public static string ReportDateRangeCurrentWeek => ResourceManager.GetString("ReportDateRangeCurrentWeek", Culture);

        /// <summary>Last week</summary>
        public static string ReportDateRangeLastWeek => ResourceManager.GetString("ReportDateRangeLastWeek", Culture);

        /// <summary>This fortnight</summary>
        public static string ReportDateRangeCurrentFortnight => ResourceManager.GetString("ReportDateRangeCurrentFortnight", Culture);

        /// <summary>Last fortnight</summary>
        public static string ReportDateRangeLastFortnight => ResourceManager.GetString("ReportDateRangeLastFortnight", Culture);

        /// <summary>This month</summary>
        public static string ReportDateRangeCurrentMonth => ResourceManager.GetString("ReportDateRangeCurrentMonth", Culture);

        /// <summary>Last month</summary>
        public static string ReportDateRangeLastMonth => ResourceManager.GetString("ReportDateRangeLastMonth", Culture);

        /// <summary>Postpaid accounts</summary>
        public static string MainMenuOptionsAccountsManagement => ResourceManager.GetString("MainMenuOptionsAccountsManagement", Culture);

        /// <summary>Prepaid accounts</summary>
        public static string MainMenuOptionsPrepaidAccountsManagement => ResourceManager.GetString("MainMenuOptionsPrepaidAccountsManagement", Culture);

        /// <summary>Monitoring</summary>
        public static string MainMenuOptionsAccountsMonitoring => ResourceManager.GetString("MainMenuOptionsAccountsMonitoring", Culture);

        /// <summary>Reports</summary>
        public static string MainMenuOptionsReports => ResourceManager.GetString("MainMenuOptionsReports", Culture);

        /// <summary>Remote control</summary>
        public static string MainMenuOptionsRemoteControl => ResourceManager.GetString("MainMenuOptionsRemoteControl", Culture);

        /// <summary>Machines</summary>
        public static string MainMenuOptionsMachines => ResourceManager.GetString("MainMenuOptionsMachines", Culture);

        /// <summary>Not signed in</summary>
        public static string DeviceAuthenticationStatusNotAuthenticated => ResourceManager.GetString("DeviceAuthenticationStatusNotAuthenticated", Culture);

        /// <summary>Sign-in refused</summary>
        public static string DeviceAuthenticationStatusAuthenticationFailed => ResourceManager.GetString("DeviceAuthenticationStatusAuthenticationFailed", Culture);

        /// <summary>Signed in</summary>
        public static string DeviceAuthenticationStatusAuthenticated => ResourceManager.GetString("DeviceAuthenticationStatusAuthenticated", Culture);

        /// <summary>Discarded</summary>
        public static string DeviceAuthenticationStatusDiscarded => ResourceManager.GetString("DeviceAuthenticationStatusDiscarded", Culture);

        /// <summary>Unknown</summary>
        public static string DeviceAuthenticationStatusUnknown => ResourceManager.GetString("DeviceAuthenticationStatusUnknown", Culture);

        /// <summary>Notifications off</summary>
        public static string ConnectionSatusNone => ResourceManager.GetString("ConnectionSatusNone", Culture);

        /// <summary>Notifications on</summary>
        public static string ConnectionSatusConnected => ResourceManager.GetString("ConnectionSatusConnected", Culture);

        /// <summary>Notifications failed</summary>
        public static string ConnectionSatusError => ResourceManager.GetString("ConnectionSatusError", Culture);

        /// <summary>Cancel</summary>
        public static string Common_Cancel => ResourceManager.GetString("Common_Cancel", Culture);

        /// <summary>Back</summary>
        public static string Common_Back => ResourceManager.GetString("Common_Back", Culture);

        /// <summary>User name</summary>
        public static string LogIn_UserName => ResourceManager.GetString("LogIn_UserName", Culture);

        /// <summary>Password</summary>
        public static string LogIn_Password => ResourceManager.GetString("LogIn_Password", Culture);

        /// <summary>Log in</summary>
        public static string LogIn_LogIn => ResourceManager.GetString("LogIn_LogIn", Culture);

        /// <summary>The user name or the password is wrong.</summary>
        public static string LogIn_Failed => ResourceManager.GetString("LogIn_Failed", Culture);

        /// <summary>The connection to the machine failed.</summary>
        public static string LogIn_ConnectFailed => ResourceManager.GetString("LogIn_ConnectFailed", Culture);

        /// <summary>No machine was found on the network.</summary>
        public static string LogIn_NotFoundMachines => ResourceManager.GetString("LogIn_NotFoundMachines", Culture);

        /// <summary>Some machines did not accept this user.</summary>
        public static string LogIn_UnAuthenticatedDevices => ResourceManager.GetString("LogIn_UnAuthenticatedDevices", Culture);

        /// <summary>Retry</summary>
        public static string LogIn_Retry => ResourceManager.GetString("LogIn_Retry", Culture);

        /// <summary>Continue</summary>
        public static string LogIn_Continue => ResourceManager.GetString("LogIn_Continue", Culture);

        /// <summary>Language</summary>
        public static string LogIn_Language => ResourceManager.GetString("LogIn_Language", Culture);

        /// <summary>Version {0}</summary>
        public static string LogIn_Version => ResourceManager.GetString("LogIn_Version", Culture);

        /// <summary>Close session</summary>
        public static string Shell_CloseSession => ResourceManager.GetString("Shell_CloseSession", Culture);

        /// <summary>Close session|Do you want to close the session?</summary>
        public static string Shell_ConfirmCloseSession => ResourceManager.GetString("Shell_ConfirmCloseSession", Culture);

        /// <summary>The point-of-sale mode of this machine is not supported.</summary>
        public static string Shell_ScreenModeUnsupported => ResourceManager.GetString("Shell_ScreenModeUnsupported", Culture);

        /// <summary>The machine does not answer.</summary>
        public static string Shell_DiscoveryFailed => ResourceManager.GetString("Shell_DiscoveryFailed", Culture);

        /// <summary>Search again</summary>
        public static string Shell_RetryDiscovery => ResourceManager.GetString("Shell_RetryDiscovery", Culture);

        /// <summary>Machine not found</summary>
        public static string WaitUserAction_Title => ResourceManager.GetString("WaitUserAction_Title", Culture);

        /// <summary>The active machine does not answer. Choose a machine or search again.</summary>
        public static string WaitUserAction_Message => ResourceManager.GetString("WaitUserAction_Message", Culture);

        /// <summary>No machine was found.</summary>
        public static string WaitUserAction_NoMachines => ResourceManager.GetString("WaitUserAction_NoMachines", Culture);

        /// <summary>Search again</summary>
        public static string WaitUserAction_Retry => ResourceManager.GetString("WaitUserAction_Retry", Culture);

        /// <summary>Cancel</summary>
        public static string WaitUserAction_Cancel => ResourceManager.GetString("WaitUserAction_Cancel", Culture);

        /// <summary>New account</summary>
        public static string PrepaidAccount_NewAccount => ResourceManager.GetString("PrepaidAccount_NewAccount", Culture);

        /// <summary>Open accounts: {0}</summary>
        public static string PrepaidAccount_Accounts => ResourceManager.GetString("PrepaidAccount_Accounts", Culture);

        /// <summary>Amount to deposit</summary>
        public static string PrepaidAccount_SelectDepositAmount => ResourceManager.GetString("PrepaidAccount_SelectDepositAmount", Culture);

        /// <summary>Show or hide codes</summary>
        public static string PrepaidAccount_ShowCodes => ResourceManager.GetString("PrepaidAccount_ShowCodes", Culture);

        /// <summary>No account has problems.</summary>
        public static string AccountsMonitoring_NoAlerts => ResourceManager.GetString("AccountsMonitoring_NoAlerts", Culture);

        /// <summary>Date range</summary>
        public static string Reports_SelectRange => ResourceManager.GetString("Reports_SelectRange", Culture);

        /// <summary>Volume up</summary>
        public static string RemoteControl_VolumeUp => ResourceManager.GetString("RemoteControl_VolumeUp", Culture);

        /// <summary>Volume down</summary>
        public static string RemoteControl_VolumeDown => ResourceManager.GetString("RemoteControl_VolumeDown", Culture);

        /// <summary>Mute</summary>
        public static string RemoteControl_Mute => ResourceManager.GetString("RemoteControl_Mute", Culture);

        /// <summary>Play</summary>
        public static string RemoteControl_Play => ResourceManager.GetString("RemoteControl_Play", Culture);

        /// <summary>Pause</summary>
        public static string RemoteControl_Pause => ResourceManager.GetString("RemoteControl_Pause", Culture);

        /// <summary>Stop</summary>
        public static string RemoteControl_Stop => ResourceManager.GetString("RemoteControl_Stop", Culture);

        /// <summary>Stop all</summary>
        public static string RemoteControl_StopAll => ResourceManager.GetString("RemoteControl_StopAll", Culture);

        /// <summary>Credits</summary>
        public static string RemoteControl_SetCredits => ResourceManager.GetString("RemoteControl_SetCredits", Culture);

        /// <summary>Control panel</summary>
        public static string RemoteControl_OpenControlPanel => ResourceManager.GetString("RemoteControl_OpenControlPanel", Culture);

        /// <summary>Search again</summary>
        public static string Machines_Retry => ResourceManager.GetString("Machines_Retry", Culture);

        /// <summary>Active machine:</summary>
        public static string Machines_ActiveMachine => ResourceManager.GetString("Machines_ActiveMachine", Culture);

        /// <summary>No machine was found.</summary>
        public static string Machines_NoMachines => ResourceManager.GetString("Machines_NoMachines", Culture);

        /// <summary>From</summary>
        public static string Report_From => ResourceManager.GetString("Report_From", Culture);

        /// <summary>To</summary>
        public static string Report_To => ResourceManager.GetString("Report_To", Culture);

        /// <summary>Total</summary>
        public static string Report_Total => ResourceManager.GetString("Report_Total", Culture);

        /// <summary>Plays</summary>
        public static string Report_Plays => ResourceManager.GetString("Report_Plays", Culture);
    }
}
