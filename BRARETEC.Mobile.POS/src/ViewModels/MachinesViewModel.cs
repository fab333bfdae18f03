/*
 * Shows the jukebox devices found by a discovery service and lets the user make an authenticated
 * one the active device. On initialize it loads the discovered list into Devices, then subscribes
 * to discovery and device-change events, and it unsubscribes from both on unload. A discovery
 * change rebuilds the list, and a device change sets ActiveDevice directly. Selecting a device
 * finds the service's own instance by CoreSerial, asks the service to activate it, then publishes
 * DeviceChangedEvent, which comes back into OnDeviceChangedEvent. Retry starts a background
 * discovery.
 */
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.ViewModels
{
    public class MachinesViewModel : ViewModelBase
    {
        /// <summary>
        /// Guards reads and writes of m_devices through the Devices property; ActiveDevice is not
        /// locked.
        /// </summary>
        private object m_lock = new object();

        private JukeboxDevice m_activeDevice;
        private IEnumerable<JukeboxDevice> m_devices;

        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }

        public ICommand MachineSelectedCommand { get; set; }
        public ICommand RetryCommand { get; set; }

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
                    SetProperty(ref m_devices, value);
                }
            }
        }

        public JukeboxDevice ActiveDevice
        {
            get
            {
                return m_activeDevice;
            }

            set
            {
                SetProperty(ref m_activeDevice, value);
            }
        }

        public MachinesViewModel()
        {
            // The can-execute check and the handler both get the selected JukeboxDevice.
            MachineSelectedCommand = new DelegateCommand<object>(OnMachineSelected, item =>
            {
                JukeboxDevice device = item as JukeboxDevice;
                return device != null && device.AuthenticationStatus == DeviceAuthenticationStatus.Authenticated;
            });

            RetryCommand = new DelegateCommand<object>(OnRetry);
        }

        public override void OnInitialize(params object[] args)
        {
            LoadMachines();
            // Subscriptions are made after the first load, so events raised before this point are
            // not seen, and OnUnLoaded must undo both.
            EventAggregator.GetEvent<DiscoveryChangedEvent>().Subscribe(OnDiscoveryChangedEvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Subscribe(OnDeviceChangedEvent);
        }

        public override void OnUnLoaded()
        {
            EventAggregator.GetEvent<DiscoveryChangedEvent>().Unsubscribe(OnDiscoveryChangedEvent);
            EventAggregator.GetEvent<DeviceChangedEvent>().Unsubscribe(OnDeviceChangedEvent);
        }

        public void OnDeviceChangedEvent(JukeboxDevice device)
        {
            ActiveDevice = device;
        }

        private void OnRetry(object obj)
        {
            try
            {
                HandleAsyncCall(async () =>
                {
                    await DeviceDiscoveryService.DiscoverDevices(DiscoverMode.AllBackground);
                }, true);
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
                // Devices holds Clone() of each discovered entry, so matching against the
                // service's entries is done by CoreSerial in the two lookup helpers below.
                Devices = new List<JukeboxDevice>(DeviceDiscoveryService.DevicesDiscovered
                                                    .Select(x => x.Clone()).ToList());

                // ActiveDevice is cleared first, then set once by a 20 ms timer whose callback
                // returns false so it does not repeat; it ends as the local entry matching the
                // service's active device, or null when there is none.
                ActiveDevice = null;
                Device.StartTimer(TimeSpan.FromMilliseconds(20), () =>
                {
                    ActiveDevice = GetDeviceFromLocalCache(DeviceDiscoveryService.ActiveDevice);
                    return false;
                });
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("General failure loadin machines : " + ex.Message);
            }
        }

        public void OnDiscoveryChangedEvent(object obj)
        {
            LoadMachines();
        }

        private void OnMachineSelected(object obj)
        {
            var device = obj as JukeboxDevice;
            if (device != null && device.AuthenticationStatus == DeviceAuthenticationStatus.Authenticated)
            {
                // Selection goes to the service only when nothing is active or the tapped serial
                // differs from the service's active one, so tapping the current device does
                // nothing.
                if (ActiveDevice == null || device.CoreSerial != DeviceDiscoveryService.ActiveDevice.CoreSerial)
                {
                    // The service receives its own instance rather than the local one; this is
                    // null if no discovered entry has that serial.
                    var selectedDevice = GetDeviceFromServiceCache(device);
                    HandleAsyncCall(async () =>
                    {
                        await DeviceDiscoveryService.SelectActiveDevice(selectedDevice, true);
                        // Published only after SelectActiveDevice completes; this view model's
                        // handler then sets ActiveDevice to the service's instance.
                        EventAggregator.GetEvent<DeviceChangedEvent>().Publish(selectedDevice);
                    }, true);
                }
            }
        }

        private JukeboxDevice GetDeviceFromLocalCache(JukeboxDevice device)
        {
            if (device == null)
            {
                return null;
            }

            // Returns the first local entry with the same CoreSerial, or null if none matches.
            return Devices.Where(x => x.CoreSerial == device.CoreSerial).FirstOrDefault();
        }

        private JukeboxDevice GetDeviceFromServiceCache(JukeboxDevice device)
        {
            // Same CoreSerial match as above, but against the service's discovered list.
            return DeviceDiscoveryService.DevicesDiscovered.Where(x => x.CoreSerial == device.CoreSerial)
                                                            .FirstOrDefault();
        }
    }
}
