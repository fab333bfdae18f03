using System.Threading.Tasks;
using BRARETEC.SharedCashier.PortableTypes.Security;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	/// <summary>
	/// Provides authentication funcionality of device
	/// </summary>
	public interface IAuthenticationService
	{
		/// <summary>
		/// Authenticate device
		/// </summary>
		/// <param name="userName">User name</param>
		/// <param name="password">Password</param>
		Task<AuthenticationResultInfo> AuthenticateDevice(JukeboxDevice device, string userName, string password);

		/// <summary>
		/// Check if there's already a session active
		/// </summary>
		Task<bool> VerifyActiveSession(JukeboxDevice device);
	}
}
