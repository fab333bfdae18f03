/*
 * Forwards subscribe and unsubscribe requests for a device as POST calls named Subscribe and
 * Unsubscribe, with a null body, through ServiceBase's CreateService.
 */
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;

namespace BRARETEC.Mobile.POS.Services
{
	public class NotificationEventsSubscriptionService: ServiceBase, INotificationEventsSubscriptionService
	{
        public Task Subscribe(JukeboxDevice device)
	    {
            return CreateService(device).CallPost("Subscribe", null);
	    }

	    public Task Unsubscribe(JukeboxDevice device)
	    {
            return CreateService(device).CallPost("Unsubscribe", null);
	    }
    }
}
