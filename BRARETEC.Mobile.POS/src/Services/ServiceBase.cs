/*
 * Gives service classes a REST client bound to a device and to a controller name taken from the
 * subclass name, plus a retry wrapper. The wrapper runs a call up to three times; after a session
 * or communication exception it rediscovers devices by core serial before each later attempt.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Exceptions;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;

namespace BRARETEC.Mobile.POS.Services
{
    public class ServiceBase
    {
        const int LimitAttempts = 3;
        const string ServiceSuffix = "Service";

        public IRESTServiceFactory RESTServiceFactory { get; set; }

        protected string GetTargetControllerName()
        {
            var className = this.GetType().Name;
            // E.g. ReportService gives Report; a class named just Service, or one not ending in
            // the suffix, keeps its full name.
            if(className.EndsWith(ServiceSuffix) && className.Length > ServiceSuffix.Length)
            {
                return className.Substring(0, className.Length - ServiceSuffix.Length);
            }
            return className;
        }

        protected IRESTService CreateService(JukeboxDevice device)
        {
            // RESTServiceFactory must be set beforehand; the device's token is passed along to
            // each created service.
            return RESTServiceFactory.CreateService(device, GetTargetControllerName(), device.Token);
        }

        protected async Task<T> HandleCallTaskDispatch<T>(Func<Task<T>> asynchCallback)
        {
            Exception exception = null;

            bool isRetry = false;
            var discoverResult = DiscoverResult.None;
            for (int retryCount = 0; retryCount < LimitAttempts; retryCount++)
            {
                try
                {
                    if(isRetry == true)
                    {
                        discoverResult = await ServiceLocator.Resolve<IDeviceDiscoveryService>().DiscoverDevices(DiscoverMode.OnlyCoreSerial);
                    }
                    // None holds on the first pass; on a retry the call runs only if discovery
                    // reports Authenticated, otherwise that attempt is used up without calling.
                    if (discoverResult.HasFlag(DiscoverResult.Authenticated) || discoverResult == DiscoverResult.None)
                    {
                        return await asynchCallback();
                    }
                }
                catch (SessionException sex)
                {
                    exception = sex;
                }
                catch(ServiceCommunicationException soex)
                {
                    exception = soex;
                }
                // Exceptions of other types are not caught and leave the loop at once.
                isRetry = true;
            }

            // The first attempt always runs the call, so reaching here means a caught exception is
            // set; it is the latest one, even if later attempts only failed to authenticate.
            throw exception;
        }
    }
}
