/*
 * Creates REST service proxies from a URL or from a device and controller, each with an optional
 * token.
 */
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	public interface IRESTServiceFactory
	{
		IRESTService CreateService(string url, string authenticationToken = null);
		IRESTService CreateService(JukeboxDevice device, string controller, string authenticationToken = null);
	}
}
