namespace BRARETEC.Mobile.POS.ViewModels
{
    using BRARETEC.Foundation.SystemMessage;
    using BRARETEC.Mobile.POS.Core;
    using BRARETEC.Mobile.POS.Infrastructure;
    using BRARETEC.Mobile.POS.Models;
    using BRARETEC.Mobile.POS.Resources;
    using BRARETEC.Mobile.POS.Services.Contracts;
    using BRARETEC.Mobile.POS.SystemMessages;
    using BRARETEC.SharedCashier.PortableTypes;
    using BRARETEC.SharedCashier.PortableTypes.Events;
    using BRARETEC.SharedCashier.PortableTypes.Security;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    
    using Xamarin.Forms;

    /// <summary>
    /// Ui logic for Post Paid Management Page.
    /// </summary>
    public class AccountsManagementViewModel : ViewModelBase
    {
        #region Private Data Memebrs

        /// <summary>
        /// List of post paid accounts.
        /// </summary>
        private ObservableCollection<VenueAreaItem> m_postPaidAccounts;

        /// <summary>
        /// The options of available postpaid account.
        /// </summary>
        private List<ContextMenuItemModel> m_optionsPostpaidAccountAvailable;

        /// <summary>
        /// Flag indicating if the account creation is being confirmed.
        /// </summary>
        private bool m_isConfirmingPostPaidAccountCreation = false;
       
        /// <summary>
        /// Flag indicating if the account setup options should be displayed.
        /// </summary>
        private bool m_askOpenPostPaidAcountsOptions = false;

        /// <summary>
        /// Flag indicatign if the account closure is being confirmed.      
        /// </summary>
        private bool m_isConfirmingPostPaidAccountClosure = false;

        /// <summary>
        /// System message info to display in the system message banner
        /// </summary>
        private SystemMessageInfo m_systemMessageInfo;

        /// <summary>
        /// Current post paid account.
        /// </summary>
        private AccountInfoModel m_currentPospaidAccount;

        /// <summary>
        /// Account Codes Visibility Setting on the cashier           
        /// </summary>
        private bool m_isShowAccountCodesEnabled;

        /// <summary>
        /// Pre Paid Account Information on Post Paid Management Page
        /// </summary>
        private bool m_isVisiblePrepaidAccountInformation;

        /// <summary>
        /// Default time (in seconds) to show a newly created account.
        /// </summary>
        private const int DefaultTimeToShowNewAccount = 10;

        /// <summary>
        /// Default time (in seconds) to show a account code.
        /// </summary>
        private const int DefaultTimeToShowAccountnformation = 59;

        /// <summary>
        /// Default time (in seconds) to highlight the recent account operation.
        /// </summary>
        private const int DefaultTimeToHighlightChange = 2;

        #endregion

        #region Contructors

        /// <summary>
        /// Init, commands and bindings. 
        /// </summary>
        public AccountsManagementViewModel()
        {
            // Every command takes an object argument to fit binding, even where the handler
            // ignores it.
            this.PostpaidAccountSelectActionCommand = new DelegateCommand<object>(this.OnPostpaidAccountSelectAction);
            this.OpenPostpaidAccountCommand = new DelegateCommand<object>(this.OnOpenPostpaidAccount);
            this.ClosePostpaidAccountCommand = new DelegateCommand<object>(this.OnClosePostpaidAccount);
            this.PayPostpaidAccountCommand = new DelegateCommand<object>(this.OnPayPostpaidAccount);
            this.PayAndClosePostpaidAccountCommand = new DelegateCommand<object>(this.OnPayAndClosePostpaidAccount);
           this.ShowDetailsPostpaidAccountCommand = new DelegateCommand<object>(this.OnShowDetailsPostpaidAccount);
            this.ConsumerReportPostpaidAccountCommand = new DelegateCommand<object>(this.OnConsumerReportPostpaidAccount);
            this.CancelCommand = new DelegateCommand<object>(this.OnCancelAction);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Account Service.
        /// </summary>
        public IAccountService AccountService { get; set; }

        /// <summary>
        /// Configuration Service.
        /// </summary>
        public IConfigurationService ConfigurationService { get; set; }

        /// <summary>
        /// Device Discovery Service.
        /// </summary>
        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }

        /// <summary>
        /// Report  Service.
        /// </summary>
        public IReportService ReportService { get; set; }

        /// <summary>
        /// Localization Service.
        /// </summary>
        public ILocalizationService LocalizationService { get; set; }

        /// <summary>
        /// Notification Manager
        /// </summary>
        public INotificationsSystemMessageManager NotificationsManager { get; set; }

        /// <summary>
        /// Select postpaid account command.
        /// </summary>
        public ICommand PostpaidAccountSelectActionCommand { get; set; }

        /// <summary>
        /// Pay postpaind account command.
        /// </summary>
        public ICommand PayPostpaidAccountCommand { get; set; }
        
        /// <summary>
        /// Pay and close postpaind account command.
        /// </summary>
        public ICommand PayAndClosePostpaidAccountCommand { get; set; }

        /// <summary>
        /// Show details postpaid account command.
        /// </summary>
        public ICommand ShowDetailsPostpaidAccountCommand { get; set; }

        /// <summary>
        /// Consumer Report Post paind account command.
        /// </summary>
        public ICommand ConsumerReportPostpaidAccountCommand { get; set; }

        /// <summary>
        /// Open postpaid account command. 
        /// </summary>
        public ICommand OpenPostpaidAccountCommand { get; set; }

        /// <summary>
        /// Close postpaid account command.
        /// </summary>
        public ICommand ClosePostpaidAccountCommand { get; set; }

        /// <summary>
        /// Cancel action command.
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// List post paid accounts.
        /// </summary>
        public ObservableCollection<VenueAreaItem> PostPaidAccounts
        {
            get { return m_postPaidAccounts; }
            set { SetProperty(ref m_postPaidAccounts, value); }
        }
        
        /// <summary>
        /// The options of available postpaid account.
        /// </summary>
        public List<ContextMenuItemModel> OptionsPostpaidAccountAvailable
        {
            get { return m_optionsPostpaidAccountAvailable; }
            set { SetProperty(ref m_optionsPostpaidAccountAvailable, value); }
        }

        /// <summary>
        /// Flag indicating if the account creation is being confirmed.
        /// </summary>
        public bool IsConfirmingPostPaidAccountCreation
        {
            get
            {
                return m_isConfirmingPostPaidAccountCreation; 
            }
            set
            {
                SetProperty(ref m_isConfirmingPostPaidAccountCreation, value);
            }
        }

        /// <summary>
        /// Flag indicating if the account setup options should be displayed.
        /// </summary>
        public bool AskOpenPostPaidAcountsOptions
        {
            get
            {
                return m_askOpenPostPaidAcountsOptions; 
            }
            set
            {
                SetProperty(ref m_askOpenPostPaidAcountsOptions, value);
            }
        }
       
        /// <summary>
        ///  Flag indicatign if the account closure is being confirmed.  
        /// </summary>
        public bool IsConfirmingPostPaidAccountClosure
        {
            get
            {   
                return m_isConfirmingPostPaidAccountClosure; 
            }
            set
            {
                SetProperty(ref m_isConfirmingPostPaidAccountClosure, value);
            }
        }

        /// <summary>
        /// System message info to display in the system message view
        /// </summary>
        public SystemMessageInfo SystemMessageInfo
        {
            get { return m_systemMessageInfo; }
            set { SetProperty(ref m_systemMessageInfo, value); }
        }

        #endregion

        #region Public Methods

        #region Override ViewModelBase

        /// <summary>
        /// Initialize the event subscriptions.
        /// </summary>
        /// <param name="args">Extra arguments.</param>
        public override void OnInitialize(params object[] args)
        {
            base.OnInitialize(args);

            LoadData();

            // Subscriptions start after loading has begun. Events that arrive before the list
            // exists find no account and are dropped.
            this.EventAggregator.GetEvent<AccountsWithProblemsEvent>().Subscribe(OnAccountsWithProblemsEvent);
            this.EventAggregator.GetEvent<AccountCreationEvent>().Subscribe(OnAccountCreationEvent);
            this.EventAggregator.GetEvent<AccountWithdrawalEvent>().Subscribe(OnAccountWithdrawalEvent);
            this.EventAggregator.GetEvent<AccountPaidEvent>().Subscribe(OnAccountPaidEvent);
            this.EventAggregator.GetEvent<AccountClosedEvent>().Subscribe(OnAccountClosedEvent);
            this.EventAggregator.GetEvent<AccountNoPaidEvent>().Subscribe(OnAccountNotPaidEvent);
            this.EventAggregator.GetEvent<ConfigurationChangedEvent>().Subscribe(this.OnConfigurationChangedEvent);
            this.EventAggregator.GetEvent<VirtualAccountCreationEvent>().Subscribe(this.OnVirtualAccountCreationEvent);
            this.EventAggregator.GetEvent<AccountMediaSelectionEvent>().Subscribe(OnMediaSelectionEvent);
            this.EventAggregator.GetEvent<DeviceChangedEvent>().Subscribe(OnDeviceChangedEvent);
            this.EventAggregator.GetEvent<SystemMessageChangedEvent>().Subscribe(OnSystemMessageChangedEvent);
        }

        /// <summary>
        /// Unsubscribe the events.
        /// </summary>
        public override void OnUnLoaded()
        {
            base.OnUnLoaded();

            this.EventAggregator.GetEvent<AccountsWithProblemsEvent>().Unsubscribe(OnAccountsWithProblemsEvent);
            this.EventAggregator.GetEvent<AccountCreationEvent>().Unsubscribe(OnAccountCreationEvent);
            this.EventAggregator.GetEvent<AccountWithdrawalEvent>().Unsubscribe(OnAccountWithdrawalEvent);
            this.EventAggregator.GetEvent<AccountPaidEvent>().Unsubscribe(OnAccountPaidEvent);
            this.EventAggregator.GetEvent<AccountClosedEvent>().Unsubscribe(OnAccountClosedEvent);
            this.EventAggregator.GetEvent<AccountNoPaidEvent>().Unsubscribe(OnAccountNotPaidEvent);
            this.EventAggregator.GetEvent<ConfigurationChangedEvent>().Unsubscribe(this.OnConfigurationChangedEvent);
            this.EventAggregator.GetEvent<VirtualAccountCreationEvent>().Unsubscribe(this.OnVirtualAccountCreationEvent);
            this.EventAggregator.GetEvent<AccountMediaSelectionEvent>().Unsubscribe(OnMediaSelectionEvent);
            this.EventAggregator.GetEvent<DeviceChangedEvent>().Unsubscribe(OnDeviceChangedEvent);
            this.EventAggregator.GetEvent<SystemMessageChangedEvent>().Unsubscribe(OnSystemMessageChangedEvent);

            // The lists are cleared after unsubscribing, so no handler runs against the null list.
            // OnActivate also skips its refresh while the list is null.
            this.PostPaidAccounts = null;

            this.OptionsPostpaidAccountAvailable = null;
        }

        #endregion

        /// <summary>
        /// Device changed event.
        /// </summary>
        /// <param name="obj"></param>
        public void OnDeviceChangedEvent(object obj)
        {
            this.LoadData();
        }

        /// <summary>
        /// On Resume
        /// </summary>
        /// <param name="obj">no parameters</param>
        public override void OnResume(object obj)
        {
            this.LoadData();
        }

        /// <summary>
        /// On Activate
        /// </summary>

        public override void OnActivate()
        {
            // Problems are refreshed only once a list exists. After OnUnLoaded sets it to null,
            // activation does nothing until data is loaded again.
            if (this.PostPaidAccounts != null)
            {

                this.HandleAsyncCall(async () =>
                {
                    // This runs without the busy indicator, so activation does not block the page.
                    await this.LoadAccountsWithProblems(this.DeviceDiscoveryService.ActiveDevice);

                }, setProcessingFlag: false);
            }
        }
        #endregion

        #region Private Methosd

        #region Loading data

        /// <summary>
        /// Load data.
        /// </summary>
        private void LoadData()
        {
            JukeboxDevice currentDevice = this.DeviceDiscoveryService.ActiveDevice;

            // The banner is refreshed synchronously before the async load, so an emergency lock
            // applies while data loads.
            this.SetUpdateSystemMessage();

            //// Always show blocking proggress indicator while loading the page.
            this.HandleAsyncCall(async () =>
                                        {
                                            await this.LoadAccountConfigurations(currentDevice);
                                            await this.LoadVenueAreas(currentDevice);
                                        });
        }

        /// <summary>
        /// Load Account Configurations.
        /// </summary>
        /// <param name="currentDevice">The current Unsynced Device</param>
        private async Task LoadAccountConfigurations(JukeboxDevice currentDevice)
        {
            var accConfig = await this.ConfigurationService.GetAccountsConfiguration(currentDevice);

            if (accConfig != null)
            {
                this.m_isShowAccountCodesEnabled = accConfig.IsShowAccountCodesEnabled;
                this.m_isVisiblePrepaidAccountInformation = accConfig.IsShowAccountCodesEnabled;
            }
        }

        /// <summary>
        /// Loads the venue areas, accounts and card types.
        /// </summary>
        private async Task LoadVenueAreas(JukeboxDevice currentDevice)
        {
            //// Retrieves all venue area that contain any card type and also all accounts. 
            var venueAreaInfos = await this.AccountService.GetVenueAreas(currentDevice);

            if (venueAreaInfos != null)
            {
                // This replaces the whole collection, so every AccountInfoModel is new. Timers
                // started earlier keep acting on the old models, which are no longer shown.
                this.PostPaidAccounts = new ObservableCollection<VenueAreaItem>(venueAreaInfos.Select(e => new VenueAreaItem(e, true, m_isShowAccountCodesEnabled)));
            }
            else
            {
                // An empty list, not null, so OnActivate and the cache lookups treat the page as
                // loaded even when the cashier returns no areas.
                this.PostPaidAccounts = new ObservableCollection<VenueAreaItem>();
            }
        }

        /// <summary>
        /// Updates existing accounts with problems.
        /// </summary>
        /// <param name="activeDevice">The cashier that contains the accounts</param>
        private async Task LoadAccountsWithProblems(JukeboxDevice activeDevice)
        {
            List<VenueAreaInfo> venueAreaInfos = await this.AccountService.GetAccountsWithProblems(activeDevice);

            // A null or empty result leaves every account's problem unchanged. Problems are never
            // cleared here for accounts missing from the result.
            if (venueAreaInfos != null && venueAreaInfos.Count > 0)
            {
                foreach (VenueAreaInfo venueAreaInfo in venueAreaInfos)
                {
                    foreach (AccountInfo info in venueAreaInfo.Accounts)
                    {
                        AccountInfoModel cachedAccount = GetPostpaidAccountFromCache(info.Id);

                        // The problem is assigned only when it differs, which avoids change
                        // notifications for unchanged accounts.
                        if (cachedAccount != null && cachedAccount.Problem != info.Problem)
                        {
                            cachedAccount.Problem = info.Problem;
                        }
                    }
                }
            }
        }

        #endregion

        #region Option Action

        /// <summary>
        /// Open the postpaid management options (and confirmation) depending on account state.
        /// </summary>
        /// <param name="item">The current account</param>
        private void OnPostpaidAccountSelectAction(object item)
        {
            // The selected account is kept here and is the target of the later Open, Pay,
            // Pay-and-close and report commands. Those commands ignore their own argument.
            m_currentPospaidAccount = item as AccountInfoModel;

            if (m_currentPospaidAccount != null)
            {
                // Only Closed, Available, Open and NotPaid are handled here. Any other
                // state returns without changing the page.
                switch (m_currentPospaidAccount.State)
                {
                    // Closed accounts take no action on selection.
                    case AccountState.Closed:
                        return;

                    case AccountState.Available:
                        this.IsConfirmingPostPaidAccountCreation = true;
                        return;

                    // Open is the state given to a newly created account (see
                    // OnPostpaidAccountCreation), so this is the menu for an open account.
                    case AccountState.Open:
                        // The menu is rebuilt on every selection, so the View/Hide code label
                        // matches the account's current code visibility.
                        this.OptionsPostpaidAccountAvailable = BuildAvailablePostpaidAccountsMenu(m_currentPospaidAccount);
                        this.AskOpenPostPaidAcountsOptions = true;
                        return;

                    // Only NotPaid falls through to the closure confirmation below; every other
                    // case returns before it.
                    case AccountState.NotPaid:
                        break;

                    default:
                        return;
                }
                // Reached only from the NotPaid case.
                this.IsConfirmingPostPaidAccountClosure = true;
            }
        }

        /// <summary>
        /// Open Postpaid account on server.
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenPostpaidAccount(object obj)
        {
            this.HandleAsyncCall(async () =>
                                        {
                                            // This throws before the server call when the account
                                            // has no Id. How the exception is shown depends on
                                            // HandleAsyncCall.
                                            this.ValidateCanOpenAccount();
                                            // The account is opened with its existing Id and
                                            // Alias, empty texts and a zero amount.
                                            await this.AccountService.NewCreditAccount(this.DeviceDiscoveryService.ActiveDevice, m_currentPospaidAccount.Id, m_currentPospaidAccount.Alias, string.Empty, string.Empty, string.Empty, decimal.Zero);
                                        });
        }


        /// <summary>
        /// Pay postpaid on server.
        /// </summary>
        /// <param name="item"></param>
        private void OnPayPostpaidAccount(Object item)
        {
            this.HandleAsyncCall(async () =>
                                        {
                                            // The last argument false pays without closing.
                                            // OnPayAndClosePostpaidAccount passes true.
                                            await this.AccountService.PayCreditAccount(this.DeviceDiscoveryService.ActiveDevice, m_currentPospaidAccount.Id, false);
                                        });
        }

        /// <summary>
        /// Pay and close postpaid account on server.
        /// </summary>
        /// <param name="item"></param>
        private void OnPayAndClosePostpaidAccount(object item)
        {
            this.HandleAsyncCall(async () =>
                                        {
                                            await this.AccountService.PayCreditAccount(this.DeviceDiscoveryService.ActiveDevice, m_currentPospaidAccount.Id, true);
                                        });
        }

        /// <summary>
        /// Close postpaid account on server.
        /// </summary>
        /// <param name="obj"></param>
        private void OnClosePostpaidAccount(object obj)
        {
            //// Close is done through "PayAndClose".
            this.OnPayAndClosePostpaidAccount(obj);
        }

        /// <summary>
        /// On show details.
        /// </summary>
        /// <param name="item">The account.</param>
        private void OnShowDetailsPostpaidAccount(object item)
        {
            AccountInfoModel accountInfoModel = item as AccountInfoModel;

            if (accountInfoModel != null)
            {
                // This toggles the code. When it becomes visible, a one-shot timer hides it after
                // 59 seconds. A timer still pending from an earlier reveal can hide it sooner.
                accountInfoModel.IsCodeVisible = !accountInfoModel.IsCodeVisible;

                if (accountInfoModel.IsCodeVisible)
                {
                    Device.StartTimer(TimeSpan.FromSeconds(DefaultTimeToShowAccountnformation), () =>
                    {
                        accountInfoModel.IsCodeVisible = false;
                        // Returning false stops Device.StartTimer after a single run.
                        return false;
                    });
                }
            }
        }

        /// <summary>
        /// Report Consumption Post paid account.
        /// </summary>
        /// <param name="item"></param> 
        private async void OnConsumerReportPostpaidAccount(Object item)
        {
            // This uses the account chosen through selection, not the command argument.
            if (m_currentPospaidAccount != null)
            {
                await this.NavigationService.NavigateTo(typeof(DetailedPlayReportViewModel), m_currentPospaidAccount);
            }
        }

        #endregion

        #region System Events

        /// <summary>
        /// On Accounts with Problems Event Handler
        /// </summary>
        /// <param name="args"></param>
        private void OnAccountsWithProblemsEvent(AccountsWithProblemsEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
                                              {
                                                  // Events for other cashiers share the aggregator, so
                                                  // only those whose CoreSerial matches the active
                                                  // device are applied.
                                                  if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                                  {
                                                      this.UpdateAccountsWithProblems(args.AcountsWithProblems);
                                                  }
                                              });
        }

        /// <summary>
        /// On Account Creation
        /// </summary>
        /// <param name="args">Account Creation event payload.</param>
        private void OnAccountCreationEvent(AccountNotificationEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
                                              {
                                                  if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                                  {
                                                      AccountInfo accountInfo = args.AccountInfo;

                                                      switch (accountInfo.Type)
                                                      {
                                                          case AccountType.PostPay:

                                                              //Post Paid account
                                                              OnPostpaidAccountCreation(args, accountInfo);
                                                              break;
                                                      }
                                                  }
                                              });
        }

        /// <summary>
        /// Handles the post paid account creation.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="accountInfo"></param>
        private void OnPostpaidAccountCreation(AccountNotificationEventPayload args, AccountInfo accountInfo)
        {
            // Creation events only update an account already in the list. Unknown Ids are ignored
            // and nothing is added.
            AccountInfoModel account = GetPostpaidAccountFromCache(args.AccountInfo.Id);

            if (account == null)
            {
                return;
            }

            account.Id = accountInfo.Id;
            // Open is the state that makes selection offer the pay/close menu.
            account.State = AccountState.Open; //// Default state for created account.
            account.Code = accountInfo.Code;
            account.Balance = accountInfo.Balance;
            account.CustomerId = accountInfo.CustomerId;
            account.Problem = AccountProblem.None; //// None as default.
            // This is the configured visibility. When codes are hidden by configuration, the block
            // below overrides it for 10 seconds so staff can read the new code once.
            account.IsCodeVisible = m_isShowAccountCodesEnabled;

            /// If account codes not visible, show account code for 10 seconds
            if (!m_isShowAccountCodesEnabled)
            {
                account.IsCodeVisible = true;

                Device.StartTimer(TimeSpan.FromSeconds(DefaultTimeToShowNewAccount), () =>
                {
                    account.IsCodeVisible = false;
                    return false;
                });
            }
        }

        /// <summary>
        /// Account Withdrawal Event Handler
        /// </summary>
        /// <param name="args"></param>
        private void OnAccountWithdrawalEvent(AccountNotificationEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
                                              {
                                                  if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                                  {
                                                      switch (args.AccountInfo.Type)
                                                      {
                                                          case AccountType.PostPay:
                                                              AccountInfoModel accountPostPaid = GetPostpaidAccountFromCache(args.AccountInfo.Id);

                                                              if (accountPostPaid != null)
                                                              {
                                                                  // Withdrawal changes only the balance. Flashing the
                                                                  // account marks it as recently changed.
                                                                  accountPostPaid.Balance = args.AccountInfo.Balance;
                                                                  this.ActivateAlertAccountRecentChange(accountPostPaid);
                                                              }
                                                              break;

                                                          default:
                                                              break;
                                                      }
                                                  }
                                              });
        }

        /// <summary>
        /// Account Paid Event Handler
        /// </summary>
        /// <param name="args"></param>
        private void OnAccountPaidEvent(AccountNotificationEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
                                              {
                                                  if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                                  {
                                                      if (args.AccountInfo.Type == AccountType.PostPay)
                                                      {
                                                          AccountInfoModel accountPostPaid = GetPostpaidAccountFromCache(args.AccountInfo.Id);

                                                          if (accountPostPaid != null)
                                                          {
                                                              // State, balance and problem all come from the
                                                              // event. The highlight flag is cleared two seconds
                                                              // later.
                                                              accountPostPaid.State = args.AccountInfo.State;
                                                              accountPostPaid.Balance = args.AccountInfo.Balance;
                                                              accountPostPaid.Problem = args.AccountInfo.Problem;
                                                              this.ActivateAlertAccountRecentChange(accountPostPaid);
                                                          }
                                                      }
                                                  }
                                              });
        }

        /// <summary>
        /// Account Closed Event Handler
        /// </summary>
        /// <param name="args"></param>
        private void OnAccountClosedEvent(AccountNotificationEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
                                              {
                                                  if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                                  {
                                                      switch (args.AccountInfo.Type)
                                                      {
                                                          case AccountType.PostPay:
                                                              AccountInfoModel accountPostPaid = GetPostpaidAccountFromCache(args.AccountInfo.Id);

                                                              if (accountPostPaid != null)
                                                              {
                                                                  // A closed account returns to the unassigned slot:
                                                                  // zero balance, no code or customer, and an empty
                                                                  // Id. Later lookups by Id cannot find it, so virtual
                                                                  // creation matches it by alias.
                                                                  accountPostPaid.State = AccountState.Available;
                                                                  accountPostPaid.Balance = 0;
                                                                  accountPostPaid.Code = string.Empty;
                                                                  accountPostPaid.CustomerId = string.Empty;
                                                                  accountPostPaid.Problem = AccountProblem.None;
                                                                  // The Id is reset last. The account is found by Id
                                                                  // only before this point.
                                                                  accountPostPaid.Id = Guid.Empty;
                                                              }

                                                              break;
                                                      }
                                                  }
                                              });
        }


        /// <summary>
        /// Not-paid events update only state and problem. The balance is left as it is.
        /// </summary>
        private void OnAccountNotPaidEvent(AccountNotificationEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
                                              {
                                                  if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                                  {
                                                      if (args.AccountInfo.Type == AccountType.PostPay)
                                                      {
                                                          AccountInfoModel accountPostPaid = GetPostpaidAccountFromCache(args.AccountInfo.Id);

                                                          if (accountPostPaid != null)
                                                          {
                                                              accountPostPaid.State = args.AccountInfo.State;
                                                              accountPostPaid.Problem = args.AccountInfo.Problem;
                                                          }
                                                      }
                                                  }
                                              });
        }

        /// <summary>
        /// On Configuration Changed Event Handler
        /// </summary>
        /// <param name="args"></param>
        private void OnConfigurationChangedEvent(ConfigurationChangedEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
            {
                if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                {
                    // This is nested so the reload runs asynchronously after the device check.
                    // Nothing is reloaded for other configuration changes.
                    this.HandleAsyncCall(async () =>
                    {
                        var activeDevice = DeviceDiscoveryService.ActiveDevice;

                        //// Account Setup Changed => Reload Account Setup: Venue Areas/Card Types/Accounts
                        if ((args.ChangedParameters & ConfigurationParameter.VenueAreas) == ConfigurationParameter.VenueAreas)
                        {
                            // Accounts are rebuilt from the cashier, so any code reveal or
                            // highlight in progress is lost.
                            await this.LoadVenueAreas(activeDevice);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Virtual Account Creation.
        /// </summary>
        /// <param name="args"></param>
        private void OnVirtualAccountCreationEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
                                    {
                                        if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                        {
                                            switch (args.AccountInfo.Type)
                                            {
                                                case AccountType.PostPay:
                                                    // This is matched by alias because unassigned
                                                    // accounts carry Guid.Empty, which is the state left
                                                    // by OnAccountClosedEvent.
                                                    AccountInfoModel accountInfoModel = GetPostpaidAccountFromCacheByAlias(args.AccountInfo.Alias);

                                                    if (accountInfoModel != null)
                                                    {
                                                        accountInfoModel.State = args.AccountInfo.State;
                                                        accountInfoModel.Balance = args.AccountInfo.Balance;
                                                        accountInfoModel.Code = args.AccountInfo.Code;
                                                        accountInfoModel.CustomerId = args.AccountInfo.CustomerId;
                                                        accountInfoModel.Problem = AccountProblem.None;
                                                        // Storing the new Id lets later Id-based events and
                                                        // the Open command find this account.
                                                        accountInfoModel.Id = args.AccountInfo.Id;
                                                    }
                                                    break;
                                            }
                                        }
                                    });
        }

        /// <summary>
        /// Account Media Selection Event Handler
        /// </summary>
        /// <param name="args"></param>
        private void OnMediaSelectionEvent(AccountNotificationEventPayload args)
        {
            this.HandleExternalEventsCall(() =>
                                              {
                                                  // Unlike the other account events, this one applies
                                                  // to any account type with a matching Id.
                                                  if (args.CoreSerial == this.DeviceDiscoveryService.ActiveDevice.CoreSerial)
                                                  {
                                                      // The problem of an account is the only field this
                                                      // event changes.
                                                      AccountInfoModel postPaidAccountInfoModel = GetPostpaidAccountFromCache(args.AccountInfo.Id);

                                                      if (postPaidAccountInfoModel != null)
                                                      {
                                                          postPaidAccountInfoModel.Problem = args.AccountInfo.Problem;
                                                      }
                                                  }
                                              });
        }

        /// <summary>
        /// Updates the venues with problems.
        /// </summary>
        /// <param name="venueAreaInfos"><see cref="VenueAreaInfo"/></param>
        private void UpdateAccountsWithProblems(IList<VenueAreaInfo> venueAreaInfos)
        {
            // This flattens all areas into one sequence, and any account not in the list is
            // skipped.
            IEnumerable<AccountInfo> accountInfos = venueAreaInfos.SelectMany(va => va.Accounts);

            if (accountInfos != null)
            {
                foreach (AccountInfo info in accountInfos)
                {
                    AccountInfoModel model = GetPostpaidAccountFromCache(info.Id);

                    if (model != null)
                    {
                        model.Problem = info.Problem;
                    }
                }
            }
        }

        #endregion

        #region Auxiliary Methods

        /// <summary>
        /// Activates an alert, for a limited time, that the coreserial account has a recent change
        /// </summary>
        private void ActivateAlertAccountRecentChange(AccountInfoModel accountInfoModel)
        {
            if (accountInfoModel != null)
            {
                accountInfoModel.HasRecentChange = true;
               
                // This is a one-shot highlight of 2 seconds. A second change inside that window is
                // cleared by the first timer.
                Device.StartTimer(TimeSpan.FromSeconds(DefaultTimeToHighlightChange), () =>
                {
                    if (accountInfoModel != null && accountInfoModel.HasRecentChange)
                    {
                        accountInfoModel.HasRecentChange = false;
                    }

                    return false;
                });
            }
        }

        /// <summary>
        /// Returns the post paid account from local cache.
        /// </summary>
        /// <param name="id">The id of the post paid account.</param>
        /// <returns>A <see cref="AccountInfoModel"/>.</returns>
        private AccountInfoModel GetPostpaidAccountFromCache(Guid id)
        {
            // A null or empty list returns null, so every event handler must tolerate a missing
            // account.
            if (this.PostPaidAccounts != null && this.PostPaidAccounts.Count > 0)
            {
                foreach (VenueAreaItem venueAreaItem in this.PostPaidAccounts)
                {
                    // The first match across areas in list order wins. Accounts in later areas
                    // with the same Id are never returned.
                    AccountInfoModel account = venueAreaItem.Children.FirstOrDefault(e => e.Id == id);

                    if (account != null)
                    {
                        return account;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the post paid account from local cache.
        /// </summary>
        /// <param name="alias">The alias of the post paid account.</param>
        /// <returns>A <see cref="AccountInfoModel"/>.</returns>
        private AccountInfoModel GetPostpaidAccountFromCacheByAlias(string alias)
        {
            if (this.PostPaidAccounts != null)
            {
                foreach (VenueAreaItem venueAreaItem in this.PostPaidAccounts)
                {
                    // The first account with the alias wins, and a null alias matches accounts
                    // without one.
                    AccountInfoModel account =
                        venueAreaItem.Children.FirstOrDefault(e => e.Alias == alias);

                    if (account != null)
                    {
                        return account;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Build the posptaid account available options.
        /// </summary>
        /// <param name="accountInfoModel">The account information.</param>
        /// <returns>A list of <see cref="ContextMenuItemModel"/>of posptaid account available options.</returns>
        private List<ContextMenuItemModel> BuildAvailablePostpaidAccountsMenu(AccountInfoModel accountInfoModel)
        {
            List<ContextMenuItemModel> accountsMenu = new List<ContextMenuItemModel>();

            // Pay, Pay-and-close and View/Hide code are always offered, in this order.
            accountsMenu.Add(new ContextMenuItemModel() { DisplayText = Strings.PospaidAccount_Pay, Item = accountInfoModel, ItemCommand = this.PayPostpaidAccountCommand });
            accountsMenu.Add(new ContextMenuItemModel() { DisplayText = Strings.PospaidAccount_PayAndClose, Item = accountInfoModel, ItemCommand = this.PayAndClosePostpaidAccountCommand });
            accountsMenu.Add(new ContextMenuItemModel() { DisplayText = accountInfoModel.IsCodeVisible ? Strings.PospaidAccount_HideCode : Strings.PospaidAccount_ViewCode, Item = accountInfoModel, ItemCommand = this.ShowDetailsPostpaidAccountCommand });


            // The consumption report is added only when the active device authorizes
            // AccountConsumptionDetails.
            if (this.DeviceDiscoveryService.ActiveDevice.AuthorizedPolicies.HasFlag(SecurityPolicies.AccountConsumptionDetails))
            {
                accountsMenu.Add(new ContextMenuItemModel() { DisplayText = Strings.PospaidAccount_DetailsConsumption, Item = accountInfoModel, ItemCommand = this.ConsumerReportPostpaidAccountCommand });
            }

            return accountsMenu;
        }

        private void ValidateCanOpenAccount()
        {
            // Guid.Empty marks an account that has no server-side Id yet, for example after a
            // close.
            if (m_currentPospaidAccount.Id == Guid.Empty)
            {
                throw new InvalidOperationException("Cannot open accout because it is invalid. It has not assigned a valid ID");
            }
        }

        /// <summary>
        /// Cancel action.
        /// </summary>
        /// <param name="item">Not used: it was necessary for binding.</param>
        private void OnCancelAction(object item)
        {
            // This returns to the default page state by dropping all three confirmation and option
            // flags together.
            this.InvalidState();
        }

        /// <summary>
        /// Set default state for post paid page.
        /// </summary>
        private void InvalidState()
        {
            // All three flags are cleared together, so only one confirmation or menu can show
            // afterwards.
            this.IsConfirmingPostPaidAccountCreation = false;
            this.AskOpenPostPaidAcountsOptions = false;
            this.IsConfirmingPostPaidAccountClosure = false;
        }

        /// <summary>
        /// Event handles for system message changes
        /// </summary>
        /// <param name="args"></param>
        private void OnSystemMessageChangedEvent(object args)
        {
            SetUpdateSystemMessage();
        }

        /// <summary>
        /// Sends specific system message data to the system message banner info property
        /// </summary>
        private void SetUpdateSystemMessage()
        {
            SystemMessageInfo systemMessageInfo;

            //// We will use the real latest non emergency alert, 
            //// because of Grid accessibility
            //// but we will disable the states provided by those alerts.
            if (NotificationsManager.TryGetFirstSystemMessageByType(SystemMessageType.Alert, out systemMessageInfo))
            {
                UpdateSystemMessageInfo(systemMessageInfo);
            }
            else
            {
                UpdateSystemMessageInfo(new SystemMessageInfo());
            }
        }

        private void UpdateSystemMessageInfo(SystemMessageInfo systemMessageInfo)
        {
            SystemMessageInfo = systemMessageInfo;
            // Only an Emergency category locks interaction. Other alerts are displayed but leave
            // the page usable.
            IsLockedInteraction = (SystemMessageInfo != null && SystemMessageInfo.Category == SystemMessageCategory.Emergency) ? true : false;
        }

        #endregion

        #endregion
    }
}
