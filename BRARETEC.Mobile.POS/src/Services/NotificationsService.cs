/*
 * Fetches the system messages of one type from a device through one remote call, with the base
 * class retry and rediscovery handling around it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.Mobile.POS.Exceptions;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Range;
using Microsoft.AspNet.SignalR.Client;

namespace BRARETEC.Mobile.POS.Services
{
    public class NotificationsService : ServiceBase, INotificationsService
    {
        public async Task<List<SystemMessageInfo>> GetSystemMessageInfos(JukeboxDevice device, SystemMessageType systemMessageType)
        {
            return await HandleCallTaskDispatch(async () =>
            {
                // The controller comes from the class name ("Notifications") and the action from
                // this method's name; the type travels as an anonymous object, so its wire name is
                // systemMessageType.
                return await CreateService(device).Call<List<SystemMessageInfo>>(nameof(GetSystemMessageInfos), new { systemMessageType });
            });
        }
    }
}
