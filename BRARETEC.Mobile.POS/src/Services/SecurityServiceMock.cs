/*
 * Logs out by reporting success at once, without contacting the device.
 */
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;

namespace BRARETEC.Mobile.POS.Services
{
	public class SecurityServiceMock: ServiceBase, ISecurityService
	{
	    public Task<bool> LogOut(JukeboxDevice device)
	    {
            return Task.FromResult(true);
	    }
	}
}
