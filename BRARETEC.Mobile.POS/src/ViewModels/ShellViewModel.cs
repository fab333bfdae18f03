/*
 * Drives the main shell after login. It builds the menu tabs from the active device's security
 * policies and point-of-sale mode, shows an alert for the welcome system message, opens the
 * waiting screen when discovery keeps finding no machines, and closes the session. OnInitialize
 * first initializes the notifications manager, then runs LoadData, then subscribes five event
 * handlers and starts continued discovery; OnUnLoaded removes the same five handlers. The failure
 * counter m_failedDiscoveries and the IsVisibleWaitingUserAction flag are shared between the
 * discovery handler and WaitUserActionViewModel, which clears the flag through
 * ChangedVisibleWaitingUserActionEvent when it deactivates.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.SharedCashier.PortableTypes.Security;
using BRARETEC.SharedCashier.PortableTypes.Events;
using System.ComponentModel;
using BRARETEC.Foundation.SystemMessage;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Controls;
using BRARETEC.Mobile.POS.SystemMessages;

namespace BRARETEC.Mobile.POS.ViewModels 
{
	[AllowBackDeviceButtonViewModel(true)]
	public class ShellViewModel : ViewModelBase
	{
		#region Constructors
		
		public ShellViewModel()
        {
                AskBeforeBack = true;

                CloseSessionCommand = new DelegateCommand<object>(OnCloseSession);
                RetryDiscoveryCommand = new DelegateCommand<object>(OnRetryDiscovery);
                m_failedDiscoveries = 0;             
		}

		#endregion

		#region Properties

        public ISecurityService SecurityService { get; set; }
        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }
        public IConfigurationService ConfigurationService { get; set; }
        public ILocalizationService LocalizationService { get; set; }
        public INotificationsService NotificationsService { get; set; }
        /// <summary>
        /// Plain auto-property with no change notification; it only serves as a guard so the
        /// waiting modal is not opened twice.
        /// </summary>
        public bool IsVisibleWaitingUserAction { get; set; }

        public INotificationsSystemMessageManager NotificationsManager { get; set; }

        public ICommand CloseSessionCommand { get; set; }
        public ICommand RetryDiscoveryCommand { get; set; }

        private ObservableCollection<CommandItem> m_sections;
        public ObservableCollection<CommandItem> Sections
        {
            get { return m_sections; }
            set
            {
                SetProperty(ref m_sections, value, "Sections");
            }
        }

        private bool m_modeScreenUnsupported;
        public bool ModeScreenUnsupported
        {
            get { return m_modeScreenUnsupported; }
            set
            {
                SetProperty(ref m_modeScreenUnsupported, value, "ModeScreenUnsupported");
            }
        }

        private SystemMessageInfo m_systemMessageInfo;
        public SystemMessageInfo SystemMessage
        {
            get { return m_systemMessageInfo; }
            set
            {
                SetProperty(ref m_systemMessageInfo, value, "SystemMessage");
            }
        }


        private bool m_isVisibleAlert;
        public bool IsVisibleAlert
        {
            get { return m_isVisibleAlert; }
            set
            {
                SetProperty(ref m_isVisibleAlert, value, "IsVisibleAlert");
            }
        }

        private bool m_askDiscoveryWaitingUserAction;
        public bool AskDiscoveryWaitingUserAction
        {
            get { return m_askDiscoveryWaitingUserAction; }
            set
            {
                SetProperty(ref m_askDiscoveryWaitingUserAction, value, "AskDiscoveryWaitingUserAction");
            }
        }

		#endregion

		#region Methods

        public override void OnInitialize(params Object[] args)
		{
            // The manager is initialized before LoadData because LoadData's last step loads
            // notifications through it.
            NotificationsManager.OnInitialize();
          
            LoadData();		
            
            EventAggregator.GetEvent<ConfigurationChangedEvent>().Subscribe(OnConfigurationChangedEvent);
            EventAggregator.GetEvent<SystemMessageChangedEvent>().Subscribe(OnSystemMessageChangedEvent);
            EventAggregator.GetEvent<DiscoveryNotFoundMachinesEvent>().Subscribe(OnDiscoveryNotFoundMachinesvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Subscribe(OnDeviceChangedEvent);
            EventAggregator.GetEvent<ChangedVisibleWaitingUserActionEvent>().Subscribe(OnChangedStateVisibleWaitingUserAction);

            // Discovery starts after the subscriptions, so a not-found event from its first round
            // already reaches OnDiscoveryNotFoundMachinesvent.
            DeviceDiscoveryService.StartContinuedDiscovery();         
		}

        public override void OnUnLoaded()
        {
            base.OnUnLoaded();
                      
            // Each handler registered in OnInitialize is removed here, so events raised after
            // unload no longer reach this view model.
            EventAggregator.GetEvent<ConfigurationChangedEvent>().Unsubscribe(OnConfigurationChangedEvent);
            EventAggregator.GetEvent<SystemMessageChangedEvent>().Unsubscribe(OnSystemMessageChangedEvent);
            EventAggregator.GetEvent<DiscoveryNotFoundMachinesEvent>().Unsubscribe(OnDiscoveryNotFoundMachinesvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Unsubscribe(OnDeviceChangedEvent);
            EventAggregator.GetEvent<ChangedVisibleWaitingUserActionEvent>().Unsubscribe(OnChangedStateVisibleWaitingUserAction);
        }

        /// <summary>
        /// Ids attached to the menu items; the order of the menu comes from BuildTabs, not from
        /// this declaration.
        /// </summary>
        enum MainMenuOptions
        {
            AccountsManagement, PrepaidAccountsManagement, AccountsMonitoring, Reports, RemoteControl, Machines
        }

        void LoadData()
        {
                HandleAsyncCall(async () =>
                {              
                    // The steps run in sequence: culture first so data is formatted with it, then
                    // the mode and tabs, then notifications. An exception from an earlier step,
                    // such as BuildTabs on an unsupported mode, skips the later steps of this
                    // call.
                    await LoadCulture();

                    await LoadPointOfSaleMode();

                    await LoadSystemMessageNotifications();
                });  
        }

        private async Task LoadPointOfSaleMode()
        {    
            var result = await ConfigurationService.GetPointOfSaleMode(DeviceDiscoveryService.ActiveDevice);
            BuildTabs(result);
        }

        private async Task LoadCulture()
        {
            var result = await ConfigurationService.GetCurrentCulture(DeviceDiscoveryService.ActiveDevice);

            if (result != null)
            {
                // The culture value is passed on as a string; a null result leaves the current
                // formatting culture unchanged.
                LocalizationService.SetCultureToFormatData(Convert.ToString(result));
            }
        }

        /// <summary>
        /// Menu order is fixed: account management entries chosen by mode (only with the
        /// AccountsManagement policy), then monitoring, then reports if any of the three report
        /// policies is granted, then remote control, and Machines always last. For example, Classic
        /// mode with AccountsManagement and AccountsReportsByCashier gives AccountsManagement,
        /// Reports, Machines.
        /// </summary>
        void BuildTabs(PointOfSaleMode pointOfSaleMode)
        {
            var menu = new Collection<CommandItem>();
            // Reset on every build so an unsupported mode seen earlier does not stick after a
            // supported one loads.
            ModeScreenUnsupported = false;

            SecurityPolicies authorizedPolicies = DeviceDiscoveryService.ActiveDevice.AuthorizedPolicies;

            if ((authorizedPolicies.HasFlag(SecurityPolicies.AccountsManagement)))
            {
                switch (pointOfSaleMode)
                {
                    case PointOfSaleMode.Mixed:
                        {
                            menu.Add(new CommandItem { Id = MainMenuOptions.AccountsManagement});
                            menu.Add(new CommandItem { Id = MainMenuOptions.PrepaidAccountsManagement });
                            break;
                        }
                    case PointOfSaleMode.Classic:
                        {
                            menu.Add(new CommandItem { Id = MainMenuOptions.AccountsManagement });
                            break;
                        }
                    case PointOfSaleMode.Prepaid:
                        {
                            menu.Add(new CommandItem { Id = MainMenuOptions.PrepaidAccountsManagement });
                            break;
                        }
                    // ClassicAutoclose gets the same two entries as Mixed.
                    case PointOfSaleMode.ClassicAutoclose:
                        {
                            menu.Add(new CommandItem { Id = MainMenuOptions.AccountsManagement });
                            menu.Add(new CommandItem { Id = MainMenuOptions.PrepaidAccountsManagement });
                            break;
                        }
                    default:
                        {
                            // The mode is only checked when AccountsManagement is granted; here
                            // the flag is set and the throw leaves Sections as it was before this
                            // call.
                            ModeScreenUnsupported = true;
                            throw new Exception("Screen Presentation not support");
                        }
                }
            }

            if (authorizedPolicies.HasFlag(SecurityPolicies.AcccountsMonitoringManagement))
            {
                menu.Add(new CommandItem { Id = MainMenuOptions.AccountsMonitoring });
            }

            if (authorizedPolicies.HasFlag(SecurityPolicies.AccountsReports) ||
                authorizedPolicies.HasFlag(SecurityPolicies.AccountsReportsByCashier) ||
                authorizedPolicies.HasFlag(SecurityPolicies.AccountsReportsBySalesAgent))
            {
                menu.Add(new CommandItem { Id = MainMenuOptions.Reports });
            }

            if (authorizedPolicies.HasFlag(SecurityPolicies.RemoteControl))
            {
                menu.Add(new CommandItem { Id = MainMenuOptions.RemoteControl });
            }

            menu.Add(new CommandItem { Id = MainMenuOptions.Machines });

            // The whole collection is replaced, so bindings see one property change instead of one
            // per item.
            Sections = new ObservableCollection<CommandItem>(menu);
        }

        private void OnConfigurationChangedEvent(ConfigurationChangedEventPayload args)
        {
            HandleExternalEventsCall(() =>
            {
                // Reloads only for the active device and only when PointOfSaleMode is among the
                // changed parameters; the reload also re-reads the culture and notifications.
                if (args.CoreSerial == DeviceDiscoveryService.ActiveDevice.CoreSerial && args.ChangedParameters.HasFlag(ConfigurationParameter.PointOfSaleMode))
                {
                    LoadData();                        
                }
            });
        }

        public void OnDeviceChangedEvent(object obj)
        {
           // A device change only reloads notifications; tabs and culture are not rebuilt here.
           HandleAsyncCall(async () =>
           {             
               await LoadSystemMessageNotifications();              
           });
        }

        public void OnChangedStateVisibleWaitingUserAction(bool isVisible)
        {
            // WaitUserActionViewModel publishes false when it deactivates, which lets the
            // discovery handler count failures again.
            IsVisibleWaitingUserAction = isVisible;
        }

        private async Task LoadSystemMessageNotifications()
        {
            await NotificationsManager.LoadNotifications();
            SetAlertSystemMessage();
        }

        private void OnSystemMessageChangedEvent(object args)
        {
            SetAlertSystemMessage();
        }

        int m_failedDiscoveries;
        const int FailedLimitDiscoveries = 2;

        /// <summary>
        /// Traced with direct false: the first event sets the counter to 1 and does nothing more;
        /// the second reaches 2, opens the modal and resets the counter to 0 after navigation. With
        /// direct true the modal opens on the first event. While the waiting screen is flagged
        /// visible, events are neither counted nor acted on.
        /// </summary>
        private async void OnDiscoveryNotFoundMachinesvent(bool direct)
        {
            if (!IsVisibleWaitingUserAction)
            {
                m_failedDiscoveries += 1;

                if (m_failedDiscoveries >= FailedLimitDiscoveries  || direct)
                {
                    // The flag is set before awaiting navigation, so events arriving meanwhile are
                    // ignored.
                    IsVisibleWaitingUserAction = true;
                    await NavigationService.NavigateModalTo(typeof(WaitUserActionViewModel), null);
                    m_failedDiscoveries = 0;
                }
            }
        }

        void SetAlertSystemMessage()
        {
            SystemMessageInfo systemMessageInfo = null;

            // Only the first message of type WelcomeMessage is considered; other types never set
            // the alert.
            if (NotificationsManager.TryGetFirstSystemMessageByType(SystemMessageType.WelcomeMessage, out systemMessageInfo))
            {
                UpdateAlert(systemMessageInfo);

                return;
            }

            // With no welcome message, an empty SystemMessageInfo replaces the current one.
            UpdateAlert(new SystemMessageInfo());
        }

        private void UpdateAlert(SystemMessageInfo systemMessage)
        {
            SystemMessage = systemMessage;
            // Only LifeAlert and Emergency categories show the alert; any other message is still
            // stored in SystemMessage but stays hidden.
            IsVisibleAlert = (SystemMessage.Category == SystemMessageCategory.LifeAlert || SystemMessage.Category == SystemMessageCategory.Emergency);
        }

        #region Commands      
    
        private async void OnCloseSession(object item)
        {
            if (await CanClose())
            {
                await CloseSession();
            }
        }

        private async Task CloseSession()
        {
            try
            { 
                // Continued discovery is stopped before the current round so no new rounds start
                // while logging out.
                DeviceDiscoveryService.StopContinuedDiscovery();
                DeviceDiscoveryService.StopDiscovery();
                await SecurityService.LogOut(DeviceDiscoveryService.ActiveDevice);
            }
            catch(Exception ex)
            {
                // Any failure is only logged, and the finally block disconnects the device and
                // closes the screen anyway, so no notifications outlive the session.
                Logger.WriteDebug("General failure disconnecting : " + ex.Message);
            }
            finally
            {
                await DeviceDiscoveryService.DisconnectFromDevice(DeviceDiscoveryService.ActiveDevice);
                Close();
            }
        }

        private void OnRetryDiscovery(object item)
        {
            // Ocultamos el mensaje de fallo de la descubrierta hasta el siguiente fallo
            AskDiscoveryWaitingUserAction = false;
            // A retry asks only for core serials, the same mode the waiting screen uses.
            HandleAsyncCall(async () =>
            {
                await DeviceDiscoveryService.DiscoverDevices(DiscoverMode.OnlyCoreSerial);
            });
        }

        #endregion

		#endregion
	}
}
