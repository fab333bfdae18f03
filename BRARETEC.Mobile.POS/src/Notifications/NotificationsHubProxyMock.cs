/*
 * Stands in for the hub proxy without any network. ConnectToDevice completes at once,
 * DisconnectFromDevice does nothing, and IsConnected always reads false, so
 * NotificationsHubManager.IsConnectedDevice reports false for a device served by it. The private
 * handlers mirror those of NotificationsHubProxy and publish the same Prism events, but they skip
 * the active-device check, so each call reaches subscribers whether or not a device is active.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Services.Contracts;
using Microsoft.Practices.Prism.PubSubEvents;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.SharedCashier.PortableTypes.Events;

namespace BRARETEC.Mobile.POS.Notifications
{
    public class NotificationsHubProxyMock : INotificationsHubProxy
    {
        public ILoggerService Logger { get; set; }

        public IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// A constant false, so callers always treat the device as not connected.
        /// </summary>
        public bool IsConnected { get { return false; } }

        /// <summary>
        /// Task.FromResult gives a task that is already complete, so awaiting it returns at once
        /// and never throws.
        /// </summary>
        public async Task ConnectToDevice(JukeboxDevice device)
        {
            await Task.FromResult(true);
        }

        public void DisconnectFromDevice()
        {
        }

        /// <summary>
        /// Publishes AccountOverdrawnEvent directly; Logger and EventAggregator must be set before
        /// any handler runs.
        /// </summary>
        private void OnNotifyAccountOverdrawnEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountOverdrawnEvent");
            EventAggregator.GetEvent<AccountOverdrawnEvent>().Publish(args);
        }

        private void OnNotifyVirtualAccountCreationEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyVirtualAccountCreationEvent");
            EventAggregator.GetEvent<VirtualAccountCreationEvent>().Publish(args);
        }

        private void OnNotifyAccountMediaSelectionEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountMediaSelectionEvent");
            EventAggregator.GetEvent<AccountMediaSelectionEvent>().Publish(args);
        }

        /// <summary>
        /// Same pattern with the problem-list payload, published to AccountsWithProblemsEvent and
        /// so reaching the same subscribers as the real proxy.
        /// </summary>
        private void OnNotifyAccountsWithProblemsEvent(AccountsWithProblemsEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountsWithProblemsEvent");
            EventAggregator.GetEvent<AccountsWithProblemsEvent>().Publish(args);
        }

        private void OnNotifyConfigurationChangedEvent(ConfigurationChangedEventPayload args)
        {
            Logger.WriteDebug("NotifyConfigurationChangedEvent");
            EventAggregator.GetEvent<ConfigurationChangedEvent>().Publish(args);
        }

        private void OnNotifyAccountNoPaidEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountNoPaidEvent");
            EventAggregator.GetEvent<AccountNoPaidEvent>().Publish(args);
        }

        private void OnNotifyAccountClosedEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountClosedEvent");
            EventAggregator.GetEvent<AccountClosedEvent>().Publish(args);
        }

        private void OnNotifyAccountPaidEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountPaidEvent");
            EventAggregator.GetEvent<AccountPaidEvent>().Publish(args);
        }

        private void OnNotifyAccountDepositEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountDepositEvent");
            EventAggregator.GetEvent<AccountDepositEvent>().Publish(args);
        }

        private void OnNotifyAccountWithdrawalEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountWithdrawalEvent");
            EventAggregator.GetEvent<AccountWithdrawalEvent>().Publish(args);
        }

        /// <summary>
        /// Like every handler here, logs the hub method name at debug level before publishing,
        /// matching the real proxy's log lines.
        /// </summary>
        private void OnNotifyAccountCreationEvent(AccountNotificationEventPayload args)
        {
            Logger.WriteDebug("NotifyAccountCreationEvent");
            EventAggregator.GetEvent<AccountCreationEvent>().Publish(args);
        }
    }
}
