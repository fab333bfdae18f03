/*
 * Finds devices on the network, tracks which ones are authenticated and which one is active, and
 * can keep discovering in the background between StartContinuedDiscovery and
 * StopContinuedDiscovery. DiscoverDevices reports its outcome as a DiscoverResult, while
 * DiscoverSatus and DiscoverMode expose the current state.
 */
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using System.Collections.Generic;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public interface IDeviceDiscoveryService
	{
		void SetCredentials(DiscoverDevicesContext discoverDevicesContext);

		Task<DiscoverResult> DiscoverDevices(DiscoverMode discoverMode =  DiscoverMode.AllFromLogin);

		void StartContinuedDiscovery();

		void StopContinuedDiscovery();

		void StopDiscovery();

		Task DisconnectFromDevice(JukeboxDevice device);

        JukeboxDevice ActiveDevice { get; }

        Task SelectActiveDevice(JukeboxDevice device, bool notifyFail = false);

        IEnumerable<JukeboxDevice> DevicesDiscovered { get; }

        bool AreThereAuthenticatedDevices { get; }

        bool AreThereUnAuthenticatedDevices { get; }

        DiscoverSatus DiscoverSatus { get; }

        DiscoverMode DiscoverMode { get; }
    }
}
