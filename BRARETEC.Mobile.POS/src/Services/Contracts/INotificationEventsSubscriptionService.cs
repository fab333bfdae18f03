/*
 * Starts and stops a device's notification event subscription, with one asynchronous call each.
 */
using System.Threading.Tasks;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public interface INotificationEventsSubscriptionService
	{
		Task Subscribe(JukeboxDevice device);
		Task Unsubscribe(JukeboxDevice device);
	}
}
