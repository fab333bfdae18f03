/*
 * Answers the system message query without any remote call, returning an already completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;

namespace BRARETEC.Mobile.POS.Services.Mocks
{
    public class NotificationsServiceMock : ServiceBase, INotificationsService
    {
        public Task<List<SystemMessageInfo>> GetSystemMessageInfos(JukeboxDevice device, SystemMessageType systemMessageType)
        {
            // A new empty list on each call, whatever device or message type is passed, so callers
            // get an empty result rather than null.
            return Task.FromResult(new List<SystemMessageInfo>());
        }
    }
}
