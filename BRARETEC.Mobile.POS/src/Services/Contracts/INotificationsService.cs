/*
 * Fetches a device's system messages of one given SystemMessageType as a list.
 */
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using System.Collections.Generic;
using BRARETEC.Foundation.SystemMessage;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public interface INotificationsService
	{
		Task<List<SystemMessageInfo>> GetSystemMessageInfos(JukeboxDevice device, SystemMessageType systemMessageType);
	}
}
