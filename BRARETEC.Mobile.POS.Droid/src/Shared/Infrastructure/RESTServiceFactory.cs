/*
 * Creates RESTService instances for a given URL, or for an endpoint resolved from a device's IP
 * address and a controller name, passing the optional token through.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Configuration;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
    public class RESTServiceFactory : IRESTServiceFactory
    {
        public IRESTService CreateService(string url, string authenticationToken = null)
        {
            return new RESTService(url, authenticationToken);
        }
        public IRESTService CreateService(JukeboxDevice device, string controller, string authenticationToken = null)
        {
            return new RESTService(ServicesConfiguration.SolveServiceEndPoint(device.IpAddress, controller), authenticationToken);
        }
    }
}
