using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Events;
using BRARETEC.Mobile.POS.Core;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Services.Contracts.Parameters;
using System.Threading;

namespace BRARETEC.Mobile.POS.Shared.Services.Mock
{
	public class DeviceDiscoveryServiceMock : IDeviceDiscoveryService
	{
		public List<JukeboxDevice> m_jukeboxDevices;

		public IAuthenticationService AuthenticationService{ get; set; }

        public DeviceDiscoveryServiceMock ()
		{
			m_jukeboxDevices = new List<JukeboxDevice> ();
		}
			
		public bool AreThereAuthenticatedDevices {
			get {
				return true;
			}
		}

		/// <summary>
		/// The test device is created lazily on the first read, so the list holds at most one entry
		/// after any read of this property.
		/// </summary>
		public IEnumerable<JukeboxDevice> DevicesDiscovered {
			get {
				if (m_jukeboxDevices.Count == 0) {
					var device = new JukeboxDevice ("Jukebox-Test", "1.0.0.1", 1, DateTime.Now, string.Empty);
					device.AuthenticationStatus = DeviceAuthenticationStatus.Authorized;
					// Grants the test device the multiple-use, Facebook and ticket-traceability
					// policies together.
					device.AuthorizedPolicies = (BRARETEC.SharedCashier.PortableTypes.Security.SecurityPolicies)(BRARETEC.SharedCashier.PortableTypes.Security.SecurityPolicies.POS_MultipleUse | BRARETEC.SharedCashier.PortableTypes.Security.SecurityPolicies.POS_Facebook | BRARETEC.SharedCashier.PortableTypes.Security.SecurityPolicies.POS_TicketTraceability);
					m_jukeboxDevices.Add (device);
				}
				return m_jukeboxDevices; 
			}
		}

        /// <summary>
        /// Discovery always reports Error here, while the reconnect calls always report success.
        /// </summary>
        public Task<DiscoverResult> DiscoverDevices(DiscoverDevicesContext ctx, DiscoverMode discoveryMode = DiscoverMode.Both)
        {
            return Task.FromResult( DiscoverResult.Error);
        }

        /// <summary>
        /// Indexes the list directly, so reading this before DevicesDiscovered has been read throws
        /// because the list is still empty.
        /// </summary>
        public JukeboxDevice ActiveDevice
        {
            get { return m_jukeboxDevices[0];}
        }

        public Task SelectActiveDevice(JukeboxDevice device, bool notifyFail = false)
        {
            return Task.FromResult(true);
        }

        Task<DiscoverResult> IDeviceDiscoveryService.DiscoverDevices(DiscoverMode discoverMode)
        {
            return Task.FromResult(DiscoverResult.Error);
        }

        public Task<bool> ReconnectDevices(DiscoverMode discoveryMode = DiscoverMode.Both)
        {
            return Task.FromResult(true);
        }

        public void StartContinuedDiscovery()
        {
        }

        public void StopContinuedDiscovery()
        {
        }


        public Task DisconnectFromDevice(JukeboxDevice device)
        {
            return Task.Delay(1);
        }

        public bool ReconnectDevices2(DiscoverMode discoverMode = DiscoverMode.Continued)
        {
            return true;
        }

        public void StopDiscovery()
        {
        }

        public void SetCredentials(DiscoverDevicesContext discoverDevicesContext)
        {

        }

        public void OnInitialize(params object[] args)
        {

        }

        public bool AreThereUnAuthenticatedDevices
        {
            get { return false; }
        }

        /// <summary>
        /// Each read returns a fresh unsignaled event, so callers never share one instance.
        /// </summary>
        public AutoResetEvent EventDeviceDiscovery
        {
            get
            {
                return new AutoResetEvent(false);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public DiscoverSatus DiscoverSatus
        {
            get { return DiscoverSatus.Stopped; }
        }

        public bool IsVisibleWaitingUserAction
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public DiscoverMode DiscoverMode
        {
            get
            {
                return DiscoverMode.Stopped;
            }
        }
    }
}
