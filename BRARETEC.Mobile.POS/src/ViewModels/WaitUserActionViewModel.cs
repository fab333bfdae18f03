/*
 * Runs the modal screen that lists discovered machines and lets the user pick an authenticated
 * one, retry discovery or cancel. OnInitialize loads the list from the discovery service and
 * subscribes to DiscoveryChangedEvent, whose handler marks m_refresh and reloads the list; every
 * activation starts a new discovery round. Selecting a machine makes it the service's active
 * device, publishes DeviceChangedEvent, which ShellViewModel uses to reload notifications, and
 * closes the modal. On deactivation it publishes false on ChangedVisibleWaitingUserActionEvent so
 * the shell resumes counting discovery failures.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes.Events;
 

namespace BRARETEC.Mobile.POS.ViewModels 
{
	public class WaitUserActionViewModel : ViewModelBase
	{ 
        #region Constructors

        public WaitUserActionViewModel()
        {
            CancelCommand = new DelegateCommand<object>(OnCancel);
            MachineSelectedCommand = new DelegateCommand<object>(OnMachineSelected);
            RetryCommand = new DelegateCommand<object>(OnRetry);
        }

        #endregion

        #region Properties
        
        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }


        public ICommand MachineSelectedCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand RetryCommand { get; set; }      

        /// <summary>
        /// Guards Devices and the whole body of OnMachineSelected.
        /// </summary>
        private object m_lock = new Object();

        private IEnumerable<JukeboxDevice> m_devices;
        public IEnumerable<JukeboxDevice> Devices
        {
            get
            {
                lock (m_lock)
                {
                    return m_devices;
                }
            }
            set
            {
                lock (m_lock)
                {
                    SetProperty(ref m_devices, value, "Devices");
                }
            }
        }
 
        private JukeboxDevice m_activeDevice;
        public JukeboxDevice ActiveDevice
        {
            get { return m_activeDevice; }
            set { SetProperty(ref m_activeDevice, value, "ActiveDevice"); }
        }
  
        private bool m_isMachinesFound;
        public bool IsMachinesFound
        {
            get { return m_isMachinesFound; }
            set
            {
                SetProperty(ref m_isMachinesFound, value, "IsMachinesFound");
            }
        }

        #endregion

        #region Methods

        public override void OnInitialize(params Object[] args)
        {
            LoadMachines();
        
            EventAggregator.GetEvent<DiscoveryChangedEvent>().Subscribe(OnDiscoveryChangedEvent);
        }

        public override void OnUnLoaded()
        {         
            EventAggregator.GetEvent<DiscoveryChangedEvent>().Unsubscribe(OnDiscoveryChangedEvent);
        }
        /// <summary>
        /// Set when the discovered list changes, so reselecting the current device goes through
        /// once; cleared after any selection attempt.
        /// </summary>
        bool m_refresh = false;

        public override void OnActivate()
        {  
            // Discovery is started on every activation, not only the first.
            OnRetry(null);
            base.OnActivate();
        }

        public override void OnDeactivate()
        {
            EventAggregator.GetEvent<ChangedVisibleWaitingUserActionEvent>().Publish(false);
            base.OnDeactivate();
        }
      
        public void OnDiscoveryChangedEvent(object obj)
        {
            m_refresh = true;
            LoadMachines();
        }

        #region Commands

        private async void OnCancel(object obj)
        {
            try
            {
                DeviceDiscoveryService.StopContinuedDiscovery();
                DeviceDiscoveryService.StopDiscovery();
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("General failure closing : " + ex.Message);
            }     
            finally
            {
                // Runs even if stopping discovery throws: the modal is closed, then the page
                // beneath it is popped as well.
                await NavigationService.PopModalAsync();
                await NavigationService.PopAsync();
            }
        }

        private void OnRetry(object obj)
        {
            try
            {
                HandleAsyncCall(async () =>
                {
                    await DeviceDiscoveryService.DiscoverDevices(DiscoverMode.OnlyCoreSerial);
                });
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("General failure retry : " + ex.Message);
            }
        }
     

        private void LoadMachines()
        {
            try
            {
                IsMachinesFound = DeviceDiscoveryService.DevicesDiscovered.Count() > 0;
                // The screen binds to the Clone() results; a selection is mapped back to the
                // service's own object by CoreSerial in GetDeviceFromServiceCache.
                Devices = new List<JukeboxDevice>(DeviceDiscoveryService.DevicesDiscovered.Select(x => x.Clone()).ToList());
                // Must run after Devices is assigned, since the lookup searches that list; it
                // yields null when there is no active device or no entry with its CoreSerial.
                ActiveDevice = GetDeviceFromLocalCache(DeviceDiscoveryService.ActiveDevice);
            }
            catch (Exception e)
            {
                // A failure is only logged; properties set before the failing step keep their new
                // values.
                Logger.WriteDebug("General failure loadin machines : " + e.Message);
            }
        }

        private void OnMachineSelected(object obj)
        {
            lock (m_lock)
            {
                var nextSelectedDevice = obj as JukeboxDevice;

                // Anything that is not an authenticated JukeboxDevice is ignored.
                if (nextSelectedDevice != null && nextSelectedDevice.AuthenticationStatus == DeviceAuthenticationStatus.Authenticated)
                {
                    // Reselecting the active device's CoreSerial is skipped unless the list was
                    // refreshed; with no active device any authenticated choice is accepted.
                    if (DeviceDiscoveryService.ActiveDevice == null || nextSelectedDevice.CoreSerial != DeviceDiscoveryService.ActiveDevice.CoreSerial || m_refresh)
                    {
                        // The service's own instance is passed on; this can be null if the device
                        // left the discovered list since it was shown.
                        var device = GetDeviceFromServiceCache(nextSelectedDevice);

                        HandleAsyncCall(async () =>
                        {       
                            await DeviceDiscoveryService.SelectActiveDevice(device, false);
                          
                            // Published only after SelectActiveDevice has completed, so handlers
                            // see the new active device.
                            EventAggregator.GetEvent<DeviceChangedEvent>().Publish(device);

                            await NavigationService.PopModalAsync();
                        });
                    }
                }

                // Cleared even when the selection was rejected.
                m_refresh = false;
            }
        }

        #endregion

        private JukeboxDevice GetDeviceFromServiceCache(JukeboxDevice device)
        {
            // First discovered device with the same CoreSerial, or null if none.
            return DeviceDiscoveryService.DevicesDiscovered.Where(x => x.CoreSerial == device.CoreSerial).FirstOrDefault();
        }

        private JukeboxDevice GetDeviceFromLocalCache(JukeboxDevice device)
        {
            if (device == null)
            {
                return null;
            }

            // First entry in the local list of clones with the same CoreSerial, or null if none.
            return Devices.Where(x => x.CoreSerial == device.CoreSerial).FirstOrDefault();
        }

        #endregion
	}
}
