using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	/// <summary>
	/// Defines the UDP message processing functionality during discovering
	/// </summary>
	public interface IDeviceDiscoveryProcess
	{
		/// <summary>
		/// devicesMap is shared and keyed by an int, so it can be updated concurrently while
		/// replies arrive.
		/// </summary>
		Task<List<JukeboxDevice>> DiscoverDevices(DiscoverDevicesContext discoverDevicesContext, ConcurrentDictionary<int, JukeboxDevice> devicesMap);
	}
}
