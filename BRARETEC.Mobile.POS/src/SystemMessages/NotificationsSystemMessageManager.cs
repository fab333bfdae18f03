/*
 * Keeps the active device's notification messages in memory. OnInitialize, run after the
 * properties are injected, subscribes to message insert events. When a notification is inserted,
 * LoadNotifications fetches the whole list again, replaces SystemMessageInfos and publishes
 * SystemMessageChangedEvent so listeners can re-read it. TryGetFirstSystemMessageByType looks
 * messages up in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.SharedCashier.PortableTypes.Events;

namespace BRARETEC.Mobile.POS.SystemMessages
{
    public class NotificationsSystemMessageManager : INotificationsSystemMessageManager
    {

        /// <summary>
        /// Held while the list is replaced and the change event published, so the two happen
        /// together.
        /// </summary>
        private object m_lock = new object();

        public INotificationsService NotificationsService
        {
            get;
            set;
        }

        public IDeviceDiscoveryService DeviceDiscoveryService
        {
            get;
            set;
        }

        public IEventAggregator EventAggregator
        {
            get;
            set;
        }

        public ILoggerService Logger
        {
            get;
            set;
        }

        public List<SystemMessageInfo> SystemMessageInfos
        {
            get;
            set;
        }

        public NotificationsSystemMessageManager()
        {
            // Starts empty so lookups before the first load return false instead of failing.
            SystemMessageInfos = new List<SystemMessageInfo>();
        }

        public void OnInitialize()
        {
            EventAggregator.GetEvent<PubSubEvent<SystemMessageInsertEventArgs>>().Subscribe(OnSystemMessageInsertEvent);
        }

        public async Task LoadNotifications()
        {
            try
            {
                var notifications = await NotificationsService.GetSystemMessageInfos(DeviceDiscoveryService.ActiveDevice, SystemMessageType.Notification);
                // A null result keeps the previous list and publishes nothing.
                if (notifications != null)
                {

                    lock(m_lock)
                    {
                        SystemMessageInfos = notifications;
                        EventAggregator.GetEvent<SystemMessageChangedEvent>().Publish(null);
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown; the previous list stays.
                Logger.WriteError(ex, "Failure obtaining notifications");
            }
        }

        public bool TryGetFirstSystemMessageByType(SystemMessageType systemMessageType, out SystemMessageInfo systemMessageInfo)
        {
            // Only the first message of the type is returned; with none, the out value is null and
            // the result false.
            systemMessageInfo = SystemMessageInfos.Where(x => x.Type == systemMessageType).FirstOrDefault();
            if (systemMessageInfo != null)
            {
                return true;
            }

            return false;
        }

        private async void OnSystemMessageInsertEvent(SystemMessageInsertEventArgs args)
        {
            // Other message types are ignored; the handler is async void, and LoadNotifications
            // catches its own errors.
            if (args.MessageType == SystemMessageType.Notification)
            {
                await LoadNotifications();
            }
        }
    }
}
