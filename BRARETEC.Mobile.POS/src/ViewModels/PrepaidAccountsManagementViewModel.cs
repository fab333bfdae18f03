/*
 * Shows the open prepaid accounts of the active device and lets the user buy a new prepaid account
 * or deposit into one for a predefined amount. LoadData runs on initialize, on resume and on
 * device change, and loads in a fixed order: account settings, then predefined prices, then the
 * accounts. Account and configuration events from the event aggregator are filtered by the active
 * device's core serial and update the loaded collection in place, so the list stays current
 * without a full reload. Short Device timers later undo the highlight, new-account and
 * code-visibility effects. OnUnLoaded removes every subscription and clears the collections, and
 * the visibility hide timer checks for that cleared state.
 */
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.SystemMessages;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.ViewModels
{
    public class PrepaidAccountsManagementViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Built from the configuration's predefined prices. It is replaced as a whole on each
        /// price load, set to an empty list when the configuration returns null, and set to null on
        /// unload.
        /// </summary>
        private List<PredefinedPriceInfoModel> m_predefinedPricesInfoModels;
        /// <summary>
        /// Open prepaid accounts, newest first. It is replaced on each load and edited in place by
        /// the account event handlers. While it is set, its CollectionChanged event is bound to
        /// OnPrepaidAccountsCollectionChanged, which keeps the count in step.
        /// </summary>
        private ObservableCollection<AccountInfoModel> m_prepaidAccounts;
        private int m_prepaidAccountsCount;
        /// <summary>
        /// One menu entry per predefined price, in the same order. Each entry carries its price as
        /// Item and fires DepositAccountTouchCommand.
        /// </summary>
        private List<ContextMenuItemModel> m_ammountsForDesposits;
        /// <summary>
        /// Drives the deposit-amount dialog. Selecting an account sets it and cancel clears it.
        /// </summary>
        private bool m_askAccountDepositAmmount;
        private SystemMessageInfo m_systemMessageInfo;
        /// <summary>
        /// Account chosen for the next deposit. It is set with "as", so it is null when the command
        /// parameter is not an AccountInfoModel.
        /// </summary>
        private AccountInfoModel m_currentPrepaidAccount;

        /// <summary>
        /// Settings flag. When true, codes stay shown and the hide timers do nothing to them. It is
        /// also passed to every AccountInfoModel built during a load.
        /// </summary>
        private bool m_isShowAccountCodesEnabled;
        /// <summary>
        /// Current state of the show-information toggle. It is reset to the settings flag on each
        /// load and flipped on each tap.
        /// </summary>
        private bool m_isVisiblePrepaidAccountInformation;
        /// <summary>
        /// All three constants are seconds and are passed to TimeSpan.FromSeconds for the Device
        /// timers below.
        /// </summary>
        private const int DefaultTimeToShowNewAccount = 10;
        private const int DefaultTimeToShowAccountnformation = 59; //Seconds
        private const int DefaultTimeToHighlightChange = 2;

        #endregion //Fields

        #region Services

        /// <summary>
        /// Services are assigned through properties after construction. The ones LoadData reads
        /// (device discovery, notifications, configuration, accounts, localization) must be set
        /// before OnInitialize runs.
        /// </summary>
        public IAccountService AccountService
        {
            get;
            set;
        }

        public IConfigurationService ConfigurationService
        {
            get;
            set;
        }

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
        public INotificationsSystemMessageManager NotificationsManager
        {
            get;
            set;
        }
        #endregion //Services

        #region Command

        /// <summary>
        /// Each command is a DelegateCommand&lt;object&gt; created in the constructor. The view's
        /// command parameter is passed on unchanged to the handler.
        /// </summary>
        public ICommand PurchasePrepaidAccountCommand
        {
            get;
            set;
        }
        public ICommand PrepaidAccountSelectedToDepositCommand
        {
            get;
            set;
        }
        public ICommand PrepaidAccountShowInformationCommand
        {
            get;
            set;
        }
        public ICommand DepositAccountTouchCommand
        {
            get;
            set;
        }
        public ICommand CancelCommand
        {
            get;
            set;
        }

        #endregion //Command

        #region Publics Properties

        public List<PredefinedPriceInfoModel> PredefinedPricesInfoModels
        {
            get { return m_predefinedPricesInfoModels; }
            set { SetProperty(ref m_predefinedPricesInfoModels, value); }
        }

        public ObservableCollection<AccountInfoModel> PrepaidAccounts
        {
            get { return m_prepaidAccounts; }
            set { SetProperty(ref m_prepaidAccounts, value); }
        }

        /// <summary>
        /// Mirrors PrepaidAccounts.Count. It is assigned after each load and then kept current by
        /// the collection-changed handler.
        /// </summary>
        public int PrepaidAccountsCount
        {
            get { return m_prepaidAccountsCount; }
            set { SetProperty(ref m_prepaidAccountsCount, value); }
        }

        public List<ContextMenuItemModel> AmmountsForDeposits
        {
            get { return m_ammountsForDesposits; }
            set { SetProperty(ref m_ammountsForDesposits, value); }
        }

        public bool AskAccountDepositAmmount
        {
            get { return m_askAccountDepositAmmount; }
            set { SetProperty(ref m_askAccountDepositAmmount, value); }
        }

        public SystemMessageInfo SystemMessageInfo
        {
            get { return m_systemMessageInfo; }
            set { SetProperty(ref m_systemMessageInfo, value); }
        }

        #endregion //Publics Properties

        #region Constructor

        /// <summary>
        /// Only wires commands to their handlers. No data is loaded and no event is subscribed
        /// until OnInitialize.
        /// </summary>
        public PrepaidAccountsManagementViewModel()
        {
            PurchasePrepaidAccountCommand = new DelegateCommand<object>(OnPurchasePrepaidAccount);
            PrepaidAccountSelectedToDepositCommand = new DelegateCommand<object>(OnPrepaidAccountSelectedToDeposit);
            PrepaidAccountShowInformationCommand = new DelegateCommand<object>(OnPrepaidAccountShowInformation);
            DepositAccountTouchCommand = new DelegateCommand<object>(OnDepositPrepaidAccount);
            CancelCommand = new DelegateCommand<object>(OnCancelAction);
        }

        #endregion //Constructor

        #region Abstract method implementation

        /// <summary>
        /// Starts the load, then subscribes seven event handlers. Each subscription has a matching
        /// Unsubscribe in OnUnLoaded, so any handler added here must be removed there too.
        /// </summary>
        public override void OnInitialize(params object[] args)
        {
            base.OnInitialize(args);

            LoadData();

            EventAggregator.GetEvent<AccountCreationEvent>().Subscribe(OnAccountCreationEvent);
            EventAggregator.GetEvent<AccountWithdrawalEvent>().Subscribe(OnAccountWithdrawalEvent);
            EventAggregator.GetEvent<AccountDepositEvent>().Subscribe(OnAccountDepositEvent);
            EventAggregator.GetEvent<AccountClosedEvent>().Subscribe(OnAccountClosedEvent);
            EventAggregator.GetEvent<ConfigurationChangedEvent>().Subscribe(OnConfigurationChangedEvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Subscribe(OnDeviceChangedEvent);
            EventAggregator.GetEvent<SystemMessageChangedEvent>().Subscribe(OnSystemMessageChangedEvent);
        }

        public override void OnUnLoaded()
        {
            base.OnUnLoaded();

            EventAggregator.GetEvent<AccountCreationEvent>().Unsubscribe(OnAccountCreationEvent);
            EventAggregator.GetEvent<AccountWithdrawalEvent>().Unsubscribe(OnAccountWithdrawalEvent);
            EventAggregator.GetEvent<AccountDepositEvent>().Unsubscribe(OnAccountDepositEvent);
            EventAggregator.GetEvent<AccountClosedEvent>().Unsubscribe(OnAccountClosedEvent);
            EventAggregator.GetEvent<ConfigurationChangedEvent>().Unsubscribe(OnConfigurationChangedEvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Unsubscribe(OnDeviceChangedEvent);
            EventAggregator.GetEvent<SystemMessageChangedEvent>().Unsubscribe(OnSystemMessageChangedEvent);

            // Detaches the collection handler before PrepaidAccounts is set to null. The detach
            // checks for a non-null collection, so after nulling it could no longer reach the
            // handler.
            UnSuscribeOnPrepaidAccountsCollectionChanged();
            PredefinedPricesInfoModels = null;
            PrepaidAccounts = null;
            AmmountsForDeposits = null;
        }

        /// <summary>
        /// A different active device means different accounts, prices and settings, so everything
        /// is reloaded.
        /// </summary>
        public void OnDeviceChangedEvent(object obj)
        {
            LoadData();
        }

        /// <summary>
        /// Evento generado cuando la aplicacion pasa a tener el foco de la aplicacion
        /// </summary>
        /// <param name="obj"></param>
        public override void OnResume(object obj)
        {
            // Reloads everything, including the system message, because accounts may have changed
            // while the app was in the background.
            LoadData();
        }

        #endregion //Abstract method implementation

        #region Private methods

        /// <summary>
        /// Load the data according the selected core coin.
        /// </summary>
        private void LoadData()
        {
            // The device is read once, so all three loads query the same device even if the active
            // device changes while they run.
            var currentDevice = DeviceDiscoveryService.ActiveDevice;

            // The system message is applied before loading starts, so an interaction lock takes
            // effect immediately.
            SetUpdateSystemMessage();

            HandleAsyncCall(async () =>
            {
                // Settings must load first, because LoadPrepaidAccounts passes
                // m_isShowAccountCodesEnabled into each account model.
                await LoadAccountConfigurations(currentDevice);

                await LoadPredefinedPrices(currentDevice);

                await LoadPrepaidAccounts(currentDevice);
            },
            true);
        }

        private async Task LoadAccountConfigurations(JukeboxDevice currentDevice)
        {
            var accountConfig = await ConfigurationService.GetAccountsConfiguration(currentDevice);
            m_isShowAccountCodesEnabled = accountConfig.IsShowAccountCodesEnabled;
            // The toggle starts equal to the setting. For example, with the setting off, codes
            // start hidden and the first tap shows them.
            m_isVisiblePrepaidAccountInformation = accountConfig.IsShowAccountCodesEnabled;
        }

        private async Task LoadPredefinedPrices(JukeboxDevice currentDevice)
        {
            var prepaidPrices = await ConfigurationService.GetPredefinedPrices(currentDevice);

            if (prepaidPrices != null)
            {
                // For example, three configured prices give three price models and three menu
                // entries, in the same order.
                PredefinedPricesInfoModels = prepaidPrices.Select(s => new PredefinedPriceInfoModel(s)).ToList();

                AmmountsForDeposits = PredefinedPricesInfoModels.Select(predefinedPrice => new ContextMenuItemModel
                {
                    Item = predefinedPrice,
                    DisplayText = LocalizationService.StringFormat("{0:C}", predefinedPrice.Ammount),
                    ItemCommand = DepositAccountTouchCommand
                }).ToList();
            }
            else
            {
                // Empty lists rather than null, so bindings and later price loads see no entries
                // instead of failing.
                PredefinedPricesInfoModels = new List<PredefinedPriceInfoModel>();
                AmmountsForDeposits = new List<ContextMenuItemModel>();
            }
        }

        private async Task LoadPrepaidAccounts(JukeboxDevice currentDevice)
        {
            // Queries only accounts that are open and of the PrePay type for the given device.
            var prepaidAccounts = await AccountService.QueryAccounts(currentDevice, AccountState.Open, false, AccountType.PrePay);

            // Detaches from the collection about to be replaced, so the old collection stops
            // calling the handler. The new one is attached after it is assigned.
            UnSuscribeOnPrepaidAccountsCollectionChanged();

            // Sorted by CreationDate descending, which matches accounts created later being
            // inserted at index 0.
            PrepaidAccounts = new ObservableCollection<AccountInfoModel>(prepaidAccounts.OrderByDescending(e => e.CreationDate).Select(s => new AccountInfoModel(s, m_isShowAccountCodesEnabled)));
            // Set directly, because a collection built from a sequence raises no CollectionChanged
            // event for its initial items.
            PrepaidAccountsCount = prepaidAccounts.Count;

            SuscribeOnPrepaidAccountsCollectionChanged();
        }

        /// <summary>
        /// The parameter is cast directly to PredefinedPriceInfoModel. The account list is not
        /// changed here; a new account is added only when the matching creation event arrives.
        /// </summary>
        private void OnPurchasePrepaidAccount(object item)
        {
            HandleAsyncCall(async () =>
            {
                var predefinedPrice = (PredefinedPriceInfoModel)item;

                var accountInfo = await AccountService.NewTemporalDebitAccount(DeviceDiscoveryService.ActiveDevice, string.Empty, string.Empty, predefinedPrice.Ammount);
            }, true);
        }

        /// <summary>
        /// First step of a deposit: remember the account and open the amount dialog. The dialog's
        /// entries then fire DepositAccountTouchCommand with the chosen price.
        /// </summary>
        private void OnPrepaidAccountSelectedToDeposit(object item)
        {
            m_currentPrepaidAccount = item as AccountInfoModel;

            AskingAcountDepositAmmount();
        }

        private void OnDepositPrepaidAccount(object item)
        {
            HandleAsyncCall(async () =>
            {
                // A parameter that is not a predefined price is ignored. The deposit goes to the
                // remembered account on whichever device is active when the command runs.
                var predefinedPrice = item as PredefinedPriceInfoModel;

                if (predefinedPrice != null)
                {
                    var accountInfo = await AccountService.DepositDebitAccount(DeviceDiscoveryService.ActiveDevice, m_currentPrepaidAccount.Code, predefinedPrice.Ammount);
                }
            }, true);
        }

        /// <summary>
        /// Displays the prepaid accounts information at touch time.
        /// It will hide the prepaid accounts information after a specific time if the information is not always shown.
        /// </summary>
        /// <param name="obj"></param>
        private void OnPrepaidAccountShowInformation(object obj)
        {
            // Each tap flips the toggle, and the new state is applied to every account that is not
            // recently opened.
            m_isVisiblePrepaidAccountInformation = !m_isVisiblePrepaidAccountInformation;

            ChangePrepaidAccountsInformationVisibility(m_isVisiblePrepaidAccountInformation);

            // The hide timer starts only when codes are not always shown and this tap made them
            // visible. For example, with the setting off, a tap shows the codes and they hide
            // again after 59 seconds.
            if (!m_isShowAccountCodesEnabled && m_isVisiblePrepaidAccountInformation)
            {
                //  Starts timer to hide the prepaid accounts informacion
                Device.StartTimer(TimeSpan.FromSeconds(DefaultTimeToShowAccountnformation), () =>
                {
                    m_isVisiblePrepaidAccountInformation = false;

                    ChangePrepaidAccountsInformationVisibility(m_isVisiblePrepaidAccountInformation);

                    // Returning false makes Device.StartTimer run the callback once and stop.
                    return false;
                });
            }
        }

        /// <summary>
        /// Changes the visibility attribute of the prepaid acounts information
        /// </summary>
        private void ChangePrepaidAccountsInformationVisibility(bool visible)
        {
            // The screen may have been left (unloaded) before the hide timer fired.
            if (PrepaidAccounts == null)
            {
                return;
            }

            foreach (var item in PrepaidAccounts)
            {
                // Recently opened accounts are skipped because their own timer sets IsCodeVisible
                // when the new-account effect ends.
                if (!item.IsRecentOpen)
                {
                    item.IsCodeVisible = visible;
                }
            }
        }

        /// <summary>
        /// Asking the account Deposit ammount
        /// </summary>
        private void AskingAcountDepositAmmount()
        {
            AskAccountDepositAmmount = true;
        }

        /// <summary>
        /// Linear search by Id. It returns null when no loaded account has that Id, which the
        /// handlers use to skip unknown accounts and to avoid inserting duplicates.
        /// </summary>
        private AccountInfoModel GetPrepaidAccountFromCache(Guid id)
        {
            return PrepaidAccounts.Where(x => x.Id == id).FirstOrDefault();
        }

        #endregion Private methods

        #region Handle Events

        /// <summary>
        ///  Event handler for a new account creation
        /// </summary>
        private void OnAccountCreationEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
            {
                // Events for other devices are ignored by comparing core serials with the active
                // device.
                if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                {
                    var accountInfo = args.AccountInfo;

                    // Only PrePay accounts are shown here; every other type falls through to
                    // default and is dropped.
                    switch (accountInfo.Type)
                    {
                        case AccountType.PrePay:
                            OnPrepaidAccountCreation(args, accountInfo);
                            break;

                        default:
                            break;
                    }
                }
            });
        }

        private void OnPrepaidAccountCreation(AccountNotificationEventPayload args, AccountInfo accountInfo)
        {
            Logger.WriteDebug("OnPrepaidAccountCreation");

            // If the account is already loaded, for instance because a reload ran after it was
            // created, no second copy is inserted.
            var account = GetPrepaidAccountFromCache(args.AccountInfo.Id);

            if (account == null)
            {
                // Built with codes shown, and marked recent so the show-information toggle leaves
                // it alone while the new-account effect lasts.
                account = new AccountInfoModel(accountInfo, true)
                {
                    IsRecentOpen = true
                };

                Logger.WriteDebug("OnPrepaidAccountCreation - Insert To PrepaidAccounts ");

                // Inserting at index 0 keeps the newest-first order. The insert raises
                // CollectionChanged, which updates the count.
                PrepaidAccounts.Insert(0, account);

                //  Starts timer to hide the new account effect
                Device.StartTimer(TimeSpan.FromSeconds(DefaultTimeToShowNewAccount), () =>
                {
                    // After 10 seconds the code follows the current toggle, unless codes are
                    // always shown. Clearing IsRecentOpen then lets later taps change it.
                    if (!m_isShowAccountCodesEnabled)
                    {
                        account.IsCodeVisible = m_isVisiblePrepaidAccountInformation;
                    }

                    account.IsRecentOpen = false;

                    return false;
                });
            }
        }

        /// <summary>
        /// OnAccountWithdrawalEvent
        /// </summary>
        /// <param name="args"></param>
        private void OnAccountWithdrawalEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
            {
                if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                {
                    switch (args.AccountInfo.Type)
                    {
                        case AccountType.PrePay:
                            var account = GetPrepaidAccountFromCache(args.AccountInfo.Id);
                            if (account != null)
                            {
                                // The balance is replaced with the value carried by the event, not
                                // adjusted by a difference, so a repeated event leaves the same
                                // balance.
                                account.Balance = args.AccountInfo.Balance;

                                SetAccountRecentChange(account);
                            }
                            break;

                        default:
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// OnAccountDepositEvent
        /// </summary>
        /// <param name="args"></param>
        private void OnAccountDepositEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
            {
                // Same device and PrePay filtering as the other handlers, written as a single
                // condition.
                if ((args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial) && (args.AccountInfo.Type == AccountType.PrePay))
                {
                    var account = GetPrepaidAccountFromCache(args.AccountInfo.Id);
                    if (account != null)
                    {
                        account.Balance = args.AccountInfo.Balance;

                        SetAccountRecentChange(account);
                    }
                }
            });
        }

        private void OnAccountClosedEvent(AccountNotificationEventPayload args)
        {
            HandleExternalEventsCall(() =>
            {
                if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                {
                    var accountInfo = args.AccountInfo;

                    switch (accountInfo.Type)
                    {
                        case AccountType.PrePay:
                            var account = GetPrepaidAccountFromCache(args.AccountInfo.Id);
                            if (account != null)
                            {
                                // Removal raises CollectionChanged, so the count drops without a
                                // reload.
                                PrepaidAccounts.Remove(account);
                            }
                            break;

                        default:
                            break;
                    }
                }
            });
        }

        private void OnConfigurationChangedEvent(ConfigurationChangedEventPayload args)
        {
            HandleExternalEventsCall(() =>
            {
                if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial)
                {
                    HandleAsyncCall(async () =>
                    {
                        var currentDevice = DeviceDiscoveryService.ActiveDevice;

                        // Only a change to the predefined prices is acted on here. The deposit
                        // menu is rebuilt from the new prices, and other changed parameters wait
                        // for the next full load.
                        if (args.ChangedParameters.HasFlag(ConfigurationParameter.PredefinedPrices))
                        {
                            await LoadPredefinedPrices(currentDevice);
                        }
                    },
                    true);
                }
            });
        }

        /// <summary>
        /// Highlights an account for two seconds. Each call starts its own timer and the first one
        /// to fire clears the flag. For example, changes at 0 s and 1.5 s both end their highlight
        /// at 2 s.
        /// </summary>
        private void SetAccountRecentChange(AccountInfoModel accountInfoModel)
        {
            if (accountInfoModel != null)
            {
                accountInfoModel.HasRecentChange = true;

                //  Starts timer to restore the HighlightChange property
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
        /// Paired with UnSuscribeOnPrepaidAccountsCollectionChanged. Both do nothing while the
        /// collection is null, and removing a handler that was never attached is a no-op for C#
        /// events.
        /// </summary>
        private void SuscribeOnPrepaidAccountsCollectionChanged()
        {
            if (PrepaidAccounts != null)
            {
                PrepaidAccounts.CollectionChanged += OnPrepaidAccountsCollectionChanged;
            }
        }

        private void UnSuscribeOnPrepaidAccountsCollectionChanged()
        {
            if (PrepaidAccounts != null)
            {
                PrepaidAccounts.CollectionChanged -= OnPrepaidAccountsCollectionChanged;
            }
        }

        private void OnSystemMessageChangedEvent(object args)
        {
            SetUpdateSystemMessage();
        }

        private void SetUpdateSystemMessage()
        {
            SystemMessageInfo systemMessage = null;

            // Takes the first cash-account message. When there is none, an empty SystemMessageInfo
            // is used, so the binding never receives null from here.
            if (NotificationsManager.TryGetFirstSystemMessageByType(SystemMessageType.CashAccount, out systemMessage))
            {
                UpdateSystemMessageInfo(systemMessage);
            }
            else
            {
                UpdateSystemMessageInfo(new SystemMessageInfo());
            }
        }

        private void UpdateSystemMessageInfo(SystemMessageInfo systemMessageInfo)
        {
            SystemMessageInfo = systemMessageInfo;
            // Interaction is locked only while the current message has the Service category.
            IsLockedInteraction = (SystemMessageInfo != null && SystemMessageInfo.Category == SystemMessageCategory.Service);
        }

        /// <summary>
        /// The prepaid account collection changed event handler
        /// </summary>
        private void OnPrepaidAccountsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //  Updates Prepaid Accounts Count
            PrepaidAccountsCount = PrepaidAccounts.Count;
        }

        #endregion Handle Events

        #region Commands actions

        private void OnCancelAction(object item)
        {
            // Only closes the amount dialog. The remembered account stays until another account is
            // selected.
            InvalidState();
        }

        #endregion Commands actions

        #region Invalid state

        private void InvalidState()
        {
            //  Deposit ammount selection dialog clean
            AskAccountDepositAmmount = false;
        }

        #endregion Invalid state
    }
}
