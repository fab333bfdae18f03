/*
 * Opens a SignalR hub connection over https to one device's notifications endpoint and republishes
 * each hub event on the Prism event aggregator. ConnectToDevice records the device and runs the
 * retry loop; the loop's callback rebuilds the connection, subscribes the handlers and starts it.
 * A connection error runs the same loop again. Each handler publishes only while
 * DeviceDiscoveryService has an active device. DisconnectFromDevice sets a flag that ends retrying
 * and stops the current connection; the flag is not cleared anywhere here, so after that this
 * instance makes no new attempts.
 */
using BRARETEC.Foundation;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Events;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Threading.Tasks;

namespace BRARETEC.Mobile.POS.Notifications
{
    public class NotificationsHubProxy : INotificationsHubProxy
    {
        private JukeboxDevice m_device;
        private HubConnection m_hubConnnection;
        private IHubProxy m_hubProxy;
        // Set by DisconnectFromDevice: a reconnection under way stops at its next try.
        private bool m_disconnected;
        
        /// <summary>
        /// Format string that is filled with the device IP address; the port is fixed.
        /// </summary>
        private const string NotificationsSourceUrlHttps = "https://{0}:47779";
        /// <summary>
        /// With a limit of 2, one round is three tries (reTry 0, 1 and 2), and the loop runs at
        /// most two rounds. That gives six tries and five pauses of 2 seconds each, about 10
        /// seconds of waiting in total.
        /// </summary>
        private const int HubConnectionRetryDelaySeconds = 2;
        private const int HubConnectionMaxRetries = 2;

        public ILoggerService Logger { get; set; }
        public IEventAggregator EventAggregator { get; set; }
        public IDeviceDiscoveryService DeviceDiscoveryService { get; set; }        

        /// <summary>
        /// Reads false when there is no connection object (before the first try, between a stop and
        /// the next try, or after DisconnectFromDevice) and whenever the connection is in any state
        /// other than Connected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (m_hubConnnection == null || m_hubConnnection.State != ConnectionState.Connected)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Stores the device for the handlers and the error path, then awaits the whole retry loop.
        /// It returns normally even when every try failed, so callers learn the outcome only from
        /// IsConnected.
        /// </summary>
        public async Task ConnectToDevice(JukeboxDevice device)
        {
            m_device = device;
            await MakeConnectionToDevice();
        }

        /// <summary>
        /// Setting the flag first keeps a retry that is under way from building a new connection
        /// after this stop. Passing the field by ref clears it, so IsConnected reads false
        /// afterwards.
        /// </summary>
        public void DisconnectFromDevice()
        {
            m_disconnected = true;
            StopHubConnection(ref m_hubConnnection);
        }

        private async Task MakeConnectionToDevice()
        {
            // In the callback, reTry only feeds the log line, and the URL argument is the https
            // format string.
            await TryStartHubConnection(async (reTry, notificationsSourceUrl) =>
            {
                Logger.WriteInformation("Connecting to notifications of device: {0} - Try#{1}", m_device.IpAddress, reTry);
                // Each try first stops whatever connection the previous try or the failed
                // connection left behind, so at most one connection is held at a time.
                StopHubConnection(ref m_hubConnnection);
                m_hubConnnection =
                    new HubConnection(string.Format(notificationsSourceUrl, m_device.IpAddress));
                // The ASP.NET SignalR client needs hub proxies and their handlers set up before
                // Start, which is why every On call comes before the Start below.
                m_hubProxy = m_hubConnnection.CreateHubProxy("CashierNotificationsHub");
                //Incoming Transactions notifications
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountCreationEvent", OnNotifyAccountCreationEvent);
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountWithdrawalEvent", OnNotifyAccountWithdrawalEvent);
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountDepositEvent", OnNotifyAccountDepositEvent);
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountPaidEvent", OnNotifyAccountPaidEvent);
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountClosedEvent", OnNotifyAccountClosedEvent);
                //Close account failure
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountNoPaidEvent", OnNotifyAccountNoPaidEvent);
                m_hubProxy.On<ConfigurationChangedEventPayload>("NotifyConfigurationChangedEvent", OnNotifyConfigurationChangedEvent);
                m_hubProxy.On<AccountsWithProblemsEventPayload>("NotifyAccountsWithProblemsEvent", OnNotifyAccountsWithProblemsEvent);
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountMediaSelectionEvent", OnNotifyAccountMediaSelectionEvent);
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyAccountOverdrawnEvent", OnNotifyAccountOverdrawnEvent);
                //Virtual account creation
                m_hubProxy.On<AccountNotificationEventPayload>("NotifyVirtualAccountCreationEvent", OnNotifyVirtualAccountCreationEvent);
                //System messages
                m_hubProxy.On<SystemMessageInsertEventArgs>("NotifySystemMessageInsertEvent", NotifySystemMessageInsertEvent);
                // Errors on this connection restart the full retry cycle through
                // OnServicesHubConnnectionError.
                m_hubConnnection.Error += OnServicesHubConnnectionError;
                // If Start throws, the exception leaves the callback, and TryStartHubConnection
                // logs it and schedules the next try. The success log line runs only after Start
                // completes.
                await m_hubConnnection.Start();
                Logger.WriteInformation("Successfully Connected to notifications of device: {0}", m_device.IpAddress);
            });
        }

        /// <summary>
        /// Unlike the account handlers, this one publishes system messages on a generic PubSubEvent
        /// keyed by their argument type rather than on a dedicated event class.
        /// </summary>
        private void NotifySystemMessageInsertEvent(SystemMessageInsertEventArgs args)
        {
            Logger.WriteDebug("NotifySystemMessageInsertEvent");
            // Events that arrive while no device is active are dropped after the debug log line;
            // every handler below applies the same check.
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<PubSubEvent<SystemMessageInsertEventArgs>>().Publish(args);
            }
        }

        private void OnNotifyAccountOverdrawnEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountOverdrawnEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountOverdrawnEvent>().Publish(args);
            }
        }

        private void OnNotifyVirtualAccountCreationEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyVirtualAccountCreationEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<VirtualAccountCreationEvent>().Publish(args);
            }
        }

        private void OnNotifyAccountMediaSelectionEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountMediaSelectionEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountMediaSelectionEvent>().Publish(args);
            }
        }

        /// <summary>
        /// Carries a different payload type from the single-account events, so subscribers of
        /// AccountsWithProblemsEvent receive an AccountsWithProblemsEventPayload.
        /// </summary>
        private void OnNotifyAccountsWithProblemsEvent(AccountsWithProblemsEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountsWithProblemsEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountsWithProblemsEvent>().Publish(args);
            }
        }

        private void OnNotifyConfigurationChangedEvent(ConfigurationChangedEventPayload args)
        {
            Logger.WriteDebug("NotifyConfigurationChangedEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<ConfigurationChangedEvent>().Publish(args);
            }
        }

        private void OnNotifyAccountNoPaidEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountNoPaidEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountNoPaidEvent>().Publish(args);
            }
        }

        private void OnNotifyAccountClosedEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountClosedEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountClosedEvent>().Publish(args);
            }
        }

        private void OnNotifyAccountPaidEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountPaidEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountPaidEvent>().Publish(args);
            }
        }

        private void OnNotifyAccountDepositEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountDepositEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountDepositEvent>().Publish(args);
            }
        }

        private void OnNotifyAccountWithdrawalEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountWithdrawalEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountWithdrawalEvent>().Publish(args);
            }
        }

        /// <summary>
        /// Same pattern as the other account handlers: the payload of the hub's
        /// NotifyAccountCreationEvent is passed unchanged to AccountCreationEvent.
        /// </summary>
        private void OnNotifyAccountCreationEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountCreationEvent");
            if (DeviceDiscoveryService.ActiveDevice != null)
            {
                EventAggregator.GetEvent<AccountCreationEvent>().Publish(args);
            }
        }

        /// <summary>
        /// Declared async void because it is an event handler. It logs the error and runs the whole
        /// retry loop again, and the loop's first step stops the failed connection. After
        /// DisconnectFromDevice the loop exits at once.
        /// </summary>
        private async void OnServicesHubConnnectionError(Exception ex)
        {
            Logger.WriteError(ex, "Device notification connection error. Device: {0}", m_device.IpAddress);
            // On error    
            await MakeConnectionToDevice();
        }

        /// <summary>
        /// Calls connectionCallback until one call completes without throwing, the disconnect flag
        /// is set, or two rounds of tries are used up. It never rethrows.
        /// </summary>
        private async Task TryStartHubConnection(Func<int, string, Task> connectionCallback)
        {
            int reTry = 0;
            bool secondRound = false;
            while (!m_disconnected)
            {
                try
                {
                    await connectionCallback(reTry, NotificationsSourceUrlHttps);
                    break;
                }
                catch (Exception ex)
                {
                    // reTry++ logs the old number and then advances it, so the first failure logs
                    // #0 and leaves reTry at 1.
                    Logger.WriteError(ex, "Fail starting SignalR hub connection - Retry #{0}", reTry++);
                }

                // One more round, over https again: the notifications never fall back to
                // unencrypted http.
                if (reTry > HubConnectionMaxRetries)
                {
                    // Trace: failures at reTry 0, 1 and 2 push it to 3, above the limit of 2, so
                    // the second round starts again at 0. Three more failures reach 3 again, and
                    // with secondRound set the loop ends without a final delay.
                    if (secondRound)
                        break;

                    secondRound = true;
                    reTry = 0;
                }

                // The pause also follows the switch to the second round, so the first try of that
                // round waits 2 seconds like any other retry.
                await Task.Delay(TimeSpan.FromSeconds(HubConnectionRetryDelaySeconds));
            }
        }

        /// <summary>
        /// The ref parameter lets the method clear the caller's variable, so the m_hubConnnection
        /// field itself becomes null, not a copy.
        /// </summary>
        private void StopHubConnection(ref HubConnection connection)
        {
            if (connection != null)
            {
                connection.Stop();
                connection = null;
            }
        }
    }
}
