/*
 * Completes every subscribe and unsubscribe call at once with a finished task, so code that awaits
 * them runs without any device connection.
 */
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Services
{
	public class NotificationEventsSubscriptionServiceMock: ServiceBase, INotificationEventsSubscriptionService
	{
        public Task Subscribe(JukeboxDevice device)
	    {
            return Task.FromResult(true);
	    }

	    public Task Unsubscribe(JukeboxDevice device)
	    {
            return Task.FromResult(true);
	    }
    }
}
