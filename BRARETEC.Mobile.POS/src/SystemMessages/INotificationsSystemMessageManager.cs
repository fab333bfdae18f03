/*
 * Holds loaded system messages in a shared list, fills it through LoadNotifications, and looks up
 * the first message of a given type.
 */
using BRARETEC.Foundation.SystemMessage;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.SystemMessages
{
	public interface INotificationsSystemMessageManager
	{
		List<SystemMessageInfo> SystemMessageInfos { get; set; }

		void OnInitialize();
		Task LoadNotifications();
		bool TryGetFirstSystemMessageByType(SystemMessageType systemMessageType, out SystemMessageInfo systemMessageInfo);
	}
}
