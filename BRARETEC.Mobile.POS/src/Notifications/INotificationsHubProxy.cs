using BRARETEC.Mobile.POS.Core;
using System.Threading.Tasks;

namespace BRARETEC.Mobile.POS.Notifications
{
	/// <summary>
	/// Defines the interface for proxy version of the notifications hub
	/// </summary>
	public interface INotificationsHubProxy
	{
		/// <summary>
		/// Starts the connection with a device
		/// </summary>
		/// <param name="device">The N-Sampleto device that will be used to estabilish connectivity</param>
		Task ConnectToDevice(JukeboxDevice device);


		/// <summary>
		/// Stop the connection with a device.
		/// </summary>
		void DisconnectFromDevice();

		/// <summary>
		/// Determines whether there is a connection to a N-SampleTo device
		/// </summary>
		/// <returns><c>true</c> if is connected; otherwise, <c>false</c>.</returns>
		bool IsConnected { get; }
	}
}
