using BRARETEC.Mobile.POS.Core;
using System.Threading.Tasks;

namespace BRARETEC.Mobile.POS.Notifications
{
	/// <summary>
	/// This interface represents the abstraction of connectivity that each device configured 
	/// with SignalR-Server application must has.
	/// </summary>
	public interface INotificationsHubManager 
	{
		/// <summary>
		/// You include new device connection context on notification hub
		/// </summary>
		/// <returns>The asynchronous task of N-Sampleto device.</returns>
		/// <param name="device">Device.</param>
		Task ConnectToDeviceNotifications(JukeboxDevice device);

		/// <summary>
		/// You remove the device connection context from SignalR hub
		/// </summary>
		/// <param name="device">Device.</param>
		void DisconnectFromDeviceNotifications(JukeboxDevice device);

		/// <summary>
		/// This method disconnects all devices that were connected previously.
		/// </summary>
		void ShutdownAllConnections();

		/// <summary>
		/// Determines if exits a connected N-Sampleto device by IP address
		/// </summary>
		/// <returns>A value <see langword="true"/> if connection context exits.   <see langword="false"/> otherwise</returns>
		/// <param name="ipAdress">IP address of the device.</param>
		bool IsConnectedDevice(string ipAdress);
	}
}
