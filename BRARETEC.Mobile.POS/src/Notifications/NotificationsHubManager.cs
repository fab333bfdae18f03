/*
 * Keeps one notifications hub proxy per device IP address and creates each proxy from the Autofac
 * lifetime scope in Container, which must be set before the first connect. All access to the
 * address-to-proxy map happens under m_lock. This lets connect, disconnect, shutdown and
 * connection checks coming from different threads see a consistent map.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using System;
using BRARETEC.SharedCashier.PortableTypes.Events;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Foundation;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Services.Contracts;
using Autofac;
using BRARETEC.Foundation.SystemMessage;

namespace BRARETEC.Mobile.POS.Notifications
{
    public class NotificationsHubManager : INotificationsHubManager
    {
        public ILifetimeScope Container { get; set; }
        private Dictionary<string, INotificationsHubProxy> m_proxies;

        public NotificationsHubManager()
        {
            m_proxies = new Dictionary<string, INotificationsHubProxy>();
        }

        private object m_lock = new object();

        public async Task ConnectToDeviceNotifications(JukeboxDevice device)
        {
            // A fresh proxy is resolved and connected outside the lock, so a slow connection
            // attempt does not block other callers. If ConnectToDevice throws, nothing is stored.
            var hubProxy = Container.Resolve<INotificationsHubProxy>();
            await hubProxy.ConnectToDevice(device);
            // The C# lock is re-entrant, so calling DisconnectFromDeviceNotifications here, which
            // takes the same lock, does not deadlock.
            lock (m_lock)
            {
                // A proxy still held for the address (the device connected twice) is disconnected
                // before it is replaced, so no connection is left that nothing can stop.
                DisconnectFromDeviceNotifications(device);
                m_proxies[device.IpAddress] = hubProxy;
            }
        }

        public void DisconnectFromDeviceNotifications(JukeboxDevice device)
        {
            lock (m_lock)
            {
                INotificationsHubProxy hubProxy = null;
                if (m_proxies.TryGetValue(device.IpAddress, out hubProxy))
                {
                    hubProxy.DisconnectFromDevice();
                    m_proxies.Remove(device.IpAddress);
                }
            }
        }

        /// <summary>
        /// Stops every proxy but leaves each one in the map. A later
        /// DisconnectFromDeviceNotifications for the same address stops that proxy again and
        /// removes it.
        /// </summary>
        public void ShutdownAllConnections()
        {
            lock (m_lock)
            {
                foreach (var item in m_proxies.Values)
                {
                    item.DisconnectFromDevice();
                }
            }
        }

        /// <summary>
        /// Returns true only when a proxy is stored for the address and that proxy reports a live
        /// connection; a stored proxy that is still retrying gives false.
        /// </summary>
        public bool IsConnectedDevice(string ipAdress)
        {
            INotificationsHubProxy hubProxy = null;
            lock (m_lock)
            {
                if (m_proxies != null &&
                    m_proxies.TryGetValue(ipAdress, out hubProxy) &&
                    hubProxy.IsConnected)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
