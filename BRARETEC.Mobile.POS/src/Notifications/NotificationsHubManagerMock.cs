/*
 * Stands in for the notifications hub manager without opening any connection: connecting finishes
 * at once, disconnecting and shutting down do nothing, and no address is ever reported as
 * connected.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Notifications
{
    public class NotificationsHubManagerMock : INotificationsHubManager
    {
        public async Task ConnectToDeviceNotifications(BRARETEC.Mobile.POS.Core.JukeboxDevice device)
        {
            await Task.FromResult(true);
        }

        public void DisconnectFromDeviceNotifications(BRARETEC.Mobile.POS.Core.JukeboxDevice device)
        {
        }

        public bool IsConnectedDevice(string ipAdress)
        {
            return false;
        }

        public void ShutdownAllConnections()
        {
        }
    }
}
