using BRARETEC.Mobile.POS.Core;
using System.Threading.Tasks;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	/// <summary>
	/// Provides security functionality agains N-Sampleto
	/// </summary>
	public interface ISecurityService
	{
		/// <summary>
		/// Log out of current logged in session
		/// </summary>
		Task<bool> LogOut(JukeboxDevice device);
	}
}
