/*
 * Stands in for device discovery with one fixed, authenticated test device. The device is created
 * the first time DevicesDiscovered is read, with an address taken from Settings, and is reused
 * afterwards. Discovery and selection calls finish at once with success results, the start and
 * stop methods do nothing, and the status properties return constant values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Core;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.Shared.Services.Mock
{
	public class DeviceDiscoveryServiceMock : IDeviceDiscoveryService
	{
		/// <summary>
		/// Stays empty until DevicesDiscovered is first read.
		/// </summary>
		public List<JukeboxDevice> m_jukeboxDevices;

		/// <summary>
		/// The demo device's address; 1.0.0.1 unless set.
		/// </summary>
		private const string PreferenceDemoDeviceAddress = "BRARETEC.POS.DemoDeviceAddress";

		public IAuthenticationService AuthenticationService{ get; set; }

		public ISettings Settings { get; set; }

        public DeviceDiscoveryServiceMock ()
		{
			m_jukeboxDevices = new List<JukeboxDevice> ();
		}
			
		public bool AreThereAuthenticatedDevices {
			get {
				return true;
			}
		}

		public IEnumerable<JukeboxDevice> DevicesDiscovered {
			get {
				// Settings must be assigned before the first read, since it supplies the device
				// address; later reads return the same one-item list.
				if (m_jukeboxDevices.Count == 0) {
					var device = new JukeboxDevice ("Jukebox-Test", Settings.GetValueOrDefault(PreferenceDemoDeviceAddress, "1.0.0.1"), 1, DateTime.Now, string.Empty);
					device.AuthenticationStatus = DeviceAuthenticationStatus.Authenticated;
					// Grants the test device every policy.
					device.AuthorizedPolicies = BRARETEC.SharedCashier.PortableTypes.Security.SecurityPolicies.ACCESS_ALL;
					m_jukeboxDevices.Add (device);
				}
				return m_jukeboxDevices; 
			}
		}

        public JukeboxDevice ActiveDevice
        {
            // Reading this before DevicesDiscovered throws, because the list is still empty and
            // has no index 0.
            get { return m_jukeboxDevices[0];}
        }

        public Task SelectActiveDevice(JukeboxDevice device, bool notifyFail = false)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Discovery always finds the test device, authenticated.
        /// </summary>
        Task<DiscoverResult> IDeviceDiscoveryService.DiscoverDevices(DiscoverMode discoverMode)
        {
            // Both flags are combined, so callers that check either one see success.
            return Task.FromResult(DiscoverResult.ThereAuthenticatedDevices | DiscoverResult.Authenticated);
        }

        public void StartContinuedDiscovery()
        {
        }

        public void StopContinuedDiscovery()
        {
        }


        public Task DisconnectFromDevice(JukeboxDevice device)
        {
            // Finishes after about one millisecond without touching the device.
            return Task.Delay(1);
        }

        public void StopDiscovery()
        {
        }

        public void SetCredentials(DiscoverDevicesContext discoverDevicesContext)
        {

        }

        public bool AreThereUnAuthenticatedDevices
        {
            get { return false; }
        }

        public DiscoverSatus DiscoverSatus
        {
            get { return DiscoverSatus.Disabled; }
        }

        public DiscoverMode DiscoverMode
        {
            get
            {
                return DiscoverMode.None;
            }
        }
    }
}
