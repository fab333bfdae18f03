/*
 * Drives the login screen. The typed credentials select mock or real services, are handed to
 * device discovery, and the discovery outcome decides which error flag to raise or whether to open
 * the shell. DoLogIn clears every flag and m_discoverResult, then runs
 * DiscoverDevicesAndAuthenticate asynchronously. Afterwards ValidateAuthenticationResult inspects
 * both the returned flags and the discovery service's device lists. Navigation happens only when
 * the result carries Authenticated, and the username is then saved so OnInitialize can prefill it
 * next time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Startup;
using System.Threading.Tasks;

using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.ViewModels
{
    public class LogInViewModel : ViewModelBase
    {

        /// <summary>
        /// Settings key holding the username of the last successful login, read back in
        /// OnInitialize.
        /// </summary>
        private const string PreferenceUserName = "BRARETEC.POS.UserName";

        #region Variables

        private List<ContextMenuItemModel> m_optionsCulture;
        private string m_username;
        private string m_password;
        private bool m_loginFailed;
        private bool m_connectFailed;
        private bool m_notFoundMachines;
        private bool m_areThereUnAuthenticatedDevices;

        private string m_appVersionName;
        private DateTime m_appBuildDate;

        private string m_defaultCulture;
        private bool m_askCulture;

        /// <summary>
        /// Flags from the last discovery. DoLogIn resets it to None before each attempt, so
        /// Continue cannot navigate on an earlier success while a new login is running.
        /// </summary>
        private DiscoverResult m_discoverResult;
        #endregion


        #region Properties


        public List<ContextMenuItemModel> OptionsCulture
        {
            get { return m_optionsCulture; }
            set { SetProperty(ref m_optionsCulture, value); }
        }

        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }

        public IDeviceInfoService DeviceInfoService { get; set; }

        public ISettings Settings { get; set; }

        public ILocalizationService LocalizationService { get; set; }


        public string Username
        {
            get { return m_username; }
            set
            {
                SetProperty(ref m_username, value);
            }
        }

        public string Password
        {
            get { return m_password; }
            set
            {
                SetProperty(ref m_password, value);
            }
        }

        public bool LogInFailed
        {
            get { return m_loginFailed; }
            set
            {
                SetProperty(ref m_loginFailed, value);
            }
        }

        public bool ConnectFailed
        {
            get { return m_connectFailed; }
            set { SetProperty(ref m_connectFailed, value); }
        }

        public bool NotFoundMachines
        {
            get { return m_notFoundMachines; }
            set { SetProperty(ref m_notFoundMachines, value); }
        }

        public bool AreThereUnAuthenticatedDevices
        {
            get { return m_areThereUnAuthenticatedDevices; }
            set { SetProperty(ref m_areThereUnAuthenticatedDevices, value); }
        }

        public string AppVersionName
        {
            get { return m_appVersionName; }
            set { SetProperty(ref m_appVersionName, value); }
        }

        public DateTime AppBuildDate
        {
            get { return m_appBuildDate; }
            set { SetProperty(ref m_appBuildDate, value); }
        }

        public string DefaultCulture
        {
            get { return m_defaultCulture; }
            set { SetProperty(ref m_defaultCulture, value); }
        }

        public bool AskCulture
        {
            get { return m_askCulture; }
            set { SetProperty(ref m_askCulture, value); }
        }

        public ICommand LogInCommand { get; private set; }

        public ICommand RetryLogInCommand { get; private set; }

        public ICommand ContinueCommand { get; private set; }

        public ICommand ChangeIdiomCommand { get; private set; }

        public ICommand CancelCommand { get; set; }

        public ICommand SetIdiomCommand { get; set; }



        #endregion


        #region Ctor

        public LogInViewModel()
        {
            LogInCommand = new DelegateCommand<object>(OnLogIn);
            RetryLogInCommand = new DelegateCommand<object>(OnRetryLogIn);
            ContinueCommand = new DelegateCommand<object>(OnContinue);
            ChangeIdiomCommand = new DelegateCommand<object>(OnChangeIdiom);
            CancelCommand = new DelegateCommand<object>(OnCancelAction);
            SetIdiomCommand = new DelegateCommand<object>(OnSetIdiom);

            m_discoverResult = DiscoverResult.None;
        }

        #endregion


        #region Overrides

        public override void OnInitialize(params object[] args)
        {
            // BuildOptionsCulture reads SetIdiomCommand, which the constructor has already
            // created, so each menu entry is bound to that command.
            DefaultCulture = LocalizationService.GetCurrentUICultureInfo().NativeName;
            OptionsCulture = BuildOptionsCulture();

            base.OnInitialize(args);

            
            AppVersionName = this.DeviceInfoService.ApplicationVersionName;
            AppBuildDate = this.DeviceInfoService.BuildDate;


            // Prefills the username saved after the last successful login, or an empty string when
            // none was stored.
            Username = Settings.GetValueOrDefault(PreferenceUserName, string.Empty);
        }

        public override void OnUnLoaded()
        {
        }

        #endregion


        #region Commands

        private void OnLogIn(object obj)
        {
            DoLogIn();
        }

        private void OnRetryLogIn(object obj)
        {
            DoLogIn();
        }

        private void OnContinue(object obj)
        {
            NavegateToMainForm();
        }

        /// <summary>
        /// Does nothing unless the last discovery carried Authenticated. On success the username is
        /// persisted and the password cleared before navigating to the shell.
        /// </summary>
        private async void NavegateToMainForm()
        {
            if (m_discoverResult.HasFlag(DiscoverResult.Authenticated))
            {
                Settings.AddOrUpdateValue(PreferenceUserName, this.Username);
                this.Password = string.Empty;
                await NavigationService.NavigateTo<ShellViewModel>();
            }
        }

        #endregion


        #region Methods

        private void DoLogIn()
        {
            // All flags are cleared synchronously, before the async work, so stale error states
            // drop at once.
            LogInFailed = false;
            NotFoundMachines = false;
            AreThereUnAuthenticatedDevices = false;
            ConnectFailed = false;
            m_discoverResult = DiscoverResult.None;

            HandleAsyncCall(async () =>
            {
                this.m_discoverResult = await DiscoverDevicesAndAuthenticate(new DiscoverDevicesContext
                {
                    Username = Username, Password = Password
                });

                // Runs after the awaited discovery, so it sees the result just assigned and
                // whichever service instance UpdateDependency resolved.
                ValidateAuthenticationResult();
            });

        }


        /// <summary>
        /// Checks are ordered, and at most one of these three flags is set: no devices wins over a
        /// mixed set, which wins over a plain authentication failure. Independently, a
        /// ConnectionFailed flag raises ConnectFailed; otherwise NavegateToMainForm is tried. For
        /// example, a mixed set with Authenticated shows the warning and still navigates, while a
        /// result with neither flag navigates nowhere.
        /// </summary>
        private void ValidateAuthenticationResult()
        {
            //Caso de no encontrar máquinas
            if (DeviceDiscoveryService.DevicesDiscovered.Count() == 0)
            {
                NotFoundMachines = true;
            }
            //Caso de mezcla de máquinas autenticadas con no autenticadas, p.e 
            //En el caso de ingresar como gerente y cajero por ejemplo, tendríamos algunas máquinas
            //con acceso y otras no con el usuario de ingreso.
            else if (DeviceDiscoveryService.AreThereAuthenticatedDevices
                        && DeviceDiscoveryService.AreThereUnAuthenticatedDevices)
            {
                AreThereUnAuthenticatedDevices = true;
            }
            else if (!m_discoverResult.HasFlag(DiscoverResult.Authenticated))
                LogInFailed = true;


           
            // ConnectFailed can be raised together with any flag above, and when it is, navigation
            // is not attempted.
            if (m_discoverResult.HasFlag(DiscoverResult.ConnectionFailed))
               ConnectFailed = true;
           else
                NavegateToMainForm();
        }


        /// <summary>
        /// Services are switched before resolving, because UpdateDependency replaces
        /// DeviceDiscoveryService with whatever the locator now returns. Credentials are then given
        /// to that new instance before it discovers devices in the login mode.
        /// </summary>
        private async Task<DiscoverResult> DiscoverDevicesAndAuthenticate(DiscoverDevicesContext discoverDevicesContext)
        {
            if (VerifyDemoAccount())
            {
                App.SetupManager.UpdateDependencies(TypeDependencies.Mock);
                UpdateDependency();
            }
            else
            {
                App.SetupManager.UpdateDependencies(TypeDependencies.Real);
                UpdateDependency();
            }


            this.DeviceDiscoveryService.SetCredentials(discoverDevicesContext);
           var result = await this.DeviceDiscoveryService.DiscoverDevices(DiscoverMode.AllFromLogin);


           return result;

        }


        private void UpdateDependency()
        {
            DeviceDiscoveryService = ServiceLocator.Resolve<IDeviceDiscoveryService>();
        }


        /// <summary>
        /// Returns true only for one fixed demo username and password, compared in upper case so
        /// letter case is ignored. Null or empty fields are rejected before ToUpper is called.
        /// </summary>
        private bool VerifyDemoAccount() 
        {
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password)
                && Username.ToUpper() == "DEMO" && Password.ToUpper() == "ATR")
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Only raises AskCulture, the bound flag for the language choice; OnCancelAction lowers it
        /// again.
        /// </summary>
        private void OnChangeIdiom(object obj)
        {
            this.AskCulture = true;
        }

        private void OnCancelAction(object item)
        {
            this.AskCulture = false;
        }

        /// <summary>
        /// The parameter is the Item of the chosen entry, "es" or "en" from BuildOptionsCulture.
        /// The culture is applied and saved under ThemeManager's culture key. DefaultCulture and
        /// the resource culture are then refreshed from the service, so strings read afterwards use
        /// the new language. AskCulture is left unchanged.
        /// </summary>
        private void OnSetIdiom(object item)
        {
            var selectedIdiom = Convert.ToString(item);
            LocalizationService.SetUICulture(selectedIdiom);
            Settings.AddOrUpdateValue(ThemeManager.PreferenceDefaultCulture, selectedIdiom);

            DefaultCulture = LocalizationService.GetCurrentUICultureInfo().NativeName;
            Resources.Strings.Culture = LocalizationService.GetCurrentUICultureInfo();
        }



        /// <summary>
        /// Display texts are read from resources when the list is built, so they reflect the
        /// culture active during OnInitialize; a later language switch does not rebuild the list.
        /// </summary>
        private List<ContextMenuItemModel> BuildOptionsCulture()
        {
            List<ContextMenuItemModel> optionsCultures = new List<ContextMenuItemModel>();

            optionsCultures.Add(new ContextMenuItemModel
            {
                DisplayText = Resources.Strings.Spanish,
                Item = "es",
                ItemCommand = SetIdiomCommand
            });

            optionsCultures.Add(new ContextMenuItemModel
            {
                DisplayText = Resources.Strings.English,
                Item = "en",
                ItemCommand = SetIdiomCommand
            });

            return optionsCultures;
        }

        #endregion
    }
}
