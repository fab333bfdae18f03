/*
 * Keeps a cache of discovered jukebox devices and one active device, and refreshes the cache
 * through an IDeviceDiscoveryProcess resolved from ServiceLocator. DiscoverDevices checks the
 * credentials and the mode. DiscoverDevicesInternal then runs the process, merges its result into
 * the cache by CoreSerial, publishes change events and connects notifications for a device picked
 * by mode. A background loop started by StartContinuedDiscovery runs AllBackground rounds every
 * three minutes while the status is Ready. The status, the cache list and an AutoResetEvent are
 * shared between these paths: m_lock guards the status and the list, and the event lets an
 * OnlyCoreSerial request wait for a running discovery to end. SetCredentials must come first, and
 * the injected properties are used without null checks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Notifications;
using BRARETEC.Mobile.POS.Services.Contracts;

namespace BRARETEC.Mobile.POS.Shared.Services
{
    public class DeviceDiscoveryService : IDeviceDiscoveryService
    {
        /// <summary>
        /// Reset when a discovery starts and Set once at the end of each DiscoverDevicesInternal
        /// run; an OnlyCoreSerial request blocks on it while a discovery is running.
        /// </summary>
        private readonly AutoResetEvent m_eventDeviceDiscovery;

        /// <summary>
        /// Read and written only through the DiscoverSatus property, under m_lock. Ready allows
        /// background rounds, Discovering turns away new full discoveries, and DisconnectFromDevice
        /// leaves it Disabled.
        /// </summary>
        private DiscoverSatus m_discoverSatus;
        /// <summary>
        /// The mode of the run in progress, and None between runs. InvalidateStateActiveDevice and
        /// GetDeviceForConnect read this field instead of taking a parameter.
        /// </summary>
        private DiscoverMode m_discoverMode;

        /// <summary>
        /// The background loop checks this before each round; StopContinuedDiscovery cancels it.
        /// </summary>
        private CancellationTokenSource m_tokenContinuedDiscovery;
        /// <summary>
        /// Recreated for each run and handed to the discovery process through the context, so
        /// StopDiscovery can cancel the process.
        /// </summary>
        private CancellationTokenSource m_tokenDiscovery;

        /// <summary>
        /// Stored by SetCredentials; while it is null, DiscoverDevices returns WithoutCredentials
        /// without running anything.
        /// </summary>
        private DiscoverDevicesContext m_discoverDevicesContext;
        /// <summary>
        /// CoreSerial values must be unique in this list, because several methods build
        /// dictionaries from it with ToDictionary, which throws on a duplicate key. Only
        /// AddDeviceToCache and RemoveDeviceFromCache change it.
        /// </summary>
        private List<JukeboxDevice> m_devicesDiscovered;

        /// <summary>
        /// Normally the same instance as its cache entry, because SelectActiveDevice takes it from
        /// the list; m_lock does not guard it.
        /// </summary>
        private JukeboxDevice m_activeDevice;

        public DeviceDiscoveryService()
        {
            m_eventDeviceDiscovery = new AutoResetEvent(false);
            m_discoverMode = DiscoverMode.None;

            m_devicesDiscovered = new List<JukeboxDevice>();

            m_discoverSatus = DiscoverSatus.Ready;
        }

        /// <summary>
        /// Also guards the field copies in UpadateDevice. Monitor locks are reentrant, which
        /// DiscoverDevices relies on when it sets DiscoverSatus while already holding this lock.
        /// </summary>
        private object m_lock = new object();

        public IEnumerable<JukeboxDevice> DevicesDiscovered
        {
            get
            {
                lock (m_lock)
                {
                    // Returns a new list, so callers can enumerate it while a discovery adds or
                    // removes entries; the device objects in it are the same instances the cache
                    // holds.
                    return m_devicesDiscovered.ToList();
                }
            }
        }

        public bool AreThereAuthenticatedDevices
        {
            get
            {
                return DevicesDiscovered.Any(e => e.AuthenticationStatus == DeviceAuthenticationStatus.Authenticated);
            }
        }

        public bool AreThereUnAuthenticatedDevices
        {
            get
            {
                // A device in any status other than these two or Authenticated counts toward
                // neither property.
                return DevicesDiscovered.Any(e => (e.AuthenticationStatus == DeviceAuthenticationStatus.AuthenticationFailed) ||
                                                    (e.AuthenticationStatus == DeviceAuthenticationStatus.Unknown));
            }
        }

        public DiscoverMode DiscoverMode
        {
            get { return m_discoverMode; }
        }

        public DiscoverSatus DiscoverSatus
        {
            get
            {
                lock (m_lock)
                {
                    return m_discoverSatus;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    // A signal left by an earlier discovery that nobody waited for must not
                    // release a wait on the one starting now.
                    if (value == DiscoverSatus.Discovering)
                    {
                        m_eventDeviceDiscovery.Reset();
                    }
                    m_discoverSatus = value;
                }
            }
        }

        public JukeboxDevice ActiveDevice => m_activeDevice;

        public ILoggerService Logger { get; set; }

        public IAuthenticationService AuthenticationService { get; set; }

        public INotificationsHubManager NotificationsHubManager { get; set; }

        public INotificationEventsSubscriptionService NotificationEventsService { get; set; }

        public Microsoft.Practices.Prism.PubSubEvents.IEventAggregator EventAggregator { get; set; }

        public void SetCredentials(DiscoverDevicesContext discoverDevicesContext)
        {
            // Replaces any earlier context. Each discovery writes its token and target CoreSerial
            // into this same object.
            m_discoverDevicesContext = discoverDevicesContext;
        }

        public void StartContinuedDiscovery()
        {
            // Each call starts another loop and replaces the token field that the loops read.
            ContinuedDiscovery();
        }

        public void StopContinuedDiscovery()
        {
            try
            {
                if (m_tokenContinuedDiscovery != null)
                {
                    // Only marks the token; the loop sees it after its current delay ends, so
                    // stopping can take up to three minutes.
                    m_tokenContinuedDiscovery.Cancel();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "Failed to stop the continued discovery");
            }
        }

        public void StopDiscovery()
        {
            try
            {
                if (m_tokenDiscovery != null)
                {
                    // Only the process sees this through its context token; the service status is
                    // still returned to Ready by the finally block in DiscoverDevicesInternal.
                    m_tokenDiscovery.Cancel();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "Failed to stop the continued discovery");
            }
        }

        /// <summary>
        /// Leaves the service Disabled, which stops background rounds until a discovery resets the
        /// status to Ready.
        /// </summary>
        public async Task DisconnectFromDevice(JukeboxDevice device)
        {
            try
            {
                if (m_activeDevice != null)
                {
                    await DisconnectFromDeviceNotifications(m_activeDevice);
                }
            }
            catch
            {
                Logger.WriteDebug("Failed disconnect device");
            }
            finally
            {
                // Errors above are only logged at debug level; the active device is cleared
                // whether or not the disconnect worked.
                m_activeDevice = null;

                DiscoverSatus = DiscoverSatus.Disabled;
            }
        }

        /// <summary>
        /// Makes one run of DiscoverDevicesInternal and maps its answer through GetDiscoverResult.
        /// The mode decides whether the request waits (OnlyCoreSerial), is turned away (a full
        /// discovery is already running) or runs at once.
        /// </summary>
        public async Task<DiscoverResult> DiscoverDevices(DiscoverMode discoveryMode)
        {
            // Stays None on the early returns, and ValidateDiscoverResult then sees that value.
            var discoverResult = DiscoverResult.None;

            try
            {
                if (m_discoverDevicesContext == null)
                {
                    return DiscoverResult.WithoutCredentials;
                }

                switch (discoveryMode)
                {
                    case DiscoverMode.OnlyCoreSerial:

                        if (ActiveDevice == null)
                        {
                            // Only an existing active device can be rechecked in this mode.
                            return DiscoverResult.OperationInvalid;
                        }

                        var wasDiscovering = false;

                        if (DiscoverSatus == DiscoverSatus.Discovering)
                        {
                            wasDiscovering = true;

                            // Blocks a thread-pool thread, not the caller, until the finally block
                            // of DiscoverDevicesInternal calls Set. There is no timeout, so it
                            // waits as long as that discovery lasts.
                            await Task.Run(() => m_eventDeviceDiscovery.WaitOne());
                        }

                        // If the hub still holds the device's connection and its session is valid,
                        // no rediscovery runs.
                        if (await VerifySessionConnection(ActiveDevice))
                        {
                            return DiscoverResult.StillCanRequestAppAction;
                        }

                        if (wasDiscovering)
                        {
                            // A discovery has just ended, so its outcome stands and no new one is
                            // started.
                            return DiscoverResult.WasDiscovering;
                        }
                        break;

                    case DiscoverMode.AllFromLogin:
                    case DiscoverMode.AllBackground:

                        // An AllFromLogin or AllBackground request during a discovery is turned
                        // away rather than queued; the check and the new status are one step.
                        lock (m_lock)
                        {
                            if (m_discoverSatus == DiscoverSatus.Discovering)
                            {
                                // OperationInvalid is assigned before returning so the finally
                                // block can tell a turned-away request from a failed one.
                                return discoverResult = DiscoverResult.OperationInvalid;
                            }
                            // The property setter takes m_lock again (reentrant) and resets the
                            // event.
                            DiscoverSatus = DiscoverSatus.Discovering;
                        }
                        break;
                }

                // OnlyCoreSerial mode gets here without having set Discovering;
                // DiscoverDevicesInternal sets it for every mode.
                var authenticated = await DiscoverDevicesInternal(discoveryMode, m_discoverDevicesContext);

                discoverResult = GetDiscoverResult(authenticated);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "General failure discovering devices");

                throw ex;
            }
            finally
            {
                // Runs even on the early returns above. discoverResult is still None there, so in
                // AllFromLogin and AllBackground modes it lacks Authenticated and "not found" is
                // published; a request turned away during a discovery publishes nothing.
                ValidateDiscoverResult(discoveryMode, discoverResult);
            }

            return discoverResult;
        }

        public async Task SelectActiveDevice(JukeboxDevice device, bool failureNotify = false)
        {
            // The old active device's notifications are dropped before the lookup, so a failed
            // lookup leaves no active device.
            if (m_activeDevice != null)
            {
                await DisconnectFromDeviceNotifications(m_activeDevice);
            }

            if (m_devicesDiscovered != null)
            {
                // Matches by CoreSerial and keeps the cached instance. The argument is what gets
                // connected and checked below.
                m_activeDevice = this.m_devicesDiscovered.FirstOrDefault(e => e.CoreSerial == device.CoreSerial);

                if (m_activeDevice != null)
                {
                    // ConnectToDeviceNotificationsInternal sets the argument's status to Connected
                    // or Error in its finally block, so the check below reads that outcome.
                    await ConnectToDeviceNotificationsInternal(device, failureNotify);

                    if (device.NotificationConnectionStatus != ConnectionSatus.Connected)
                    {
                        throw new Exception("failed the selected device");
                    }
                }
                else
                {
                    throw new ArgumentException(string.Format("Device to be activated: {0} was not found discovered devices", device.CoreSerial));
                }
            }
            else
            {
                throw new InvalidOperationException("Cannot set a device as active if no devices were discovered");
            }
        }

        /// <summary>
        /// Returns whether the run ended authenticated in the sense the mode chooses. Status, mode,
        /// token and event are restored in finally even when the process throws.
        /// </summary>
        async Task<bool> DiscoverDevicesInternal(DiscoverMode discoveryMode, DiscoverDevicesContext discoverDevicesContext)
        {
            // The setter also resets m_eventDeviceDiscovery, so waiters wake only at the end of
            // this run.
            DiscoverSatus = DiscoverSatus.Discovering;

            // Must be set before InvalidateStateActiveDevice and GetDeviceForConnect run, since
            // they read the field.
            m_discoverMode = discoveryMode;

            try
            {
                // OnlyCoreSerial mode drops the active device to Unknown before rediscovery, so a
                // stale Authenticated state is not trusted. AddAndUpdateDevices restores it if the
                // device reports it again.
                InvalidateStateActiveDevice();

                m_tokenDiscovery = new CancellationTokenSource();

                discoverDevicesContext.CancellationDiscovery = m_tokenDiscovery;
                // 0 is sent when no single device is targeted; only OnlyCoreSerial mode with an
                // active device narrows discovery to one serial.
                discoverDevicesContext.CoreSerial = (m_discoverMode == DiscoverMode.OnlyCoreSerial) && (ActiveDevice != null) ? ActiveDevice.CoreSerial : 0;

                var deviceDiscoveryProcess = ServiceLocator.Resolve<IDeviceDiscoveryProcess>();
                // The snapshot of the cache handed to the process is keyed by CoreSerial.
                var mapDevicesCached = new ConcurrentDictionary<int, JukeboxDevice>(DevicesDiscovered.ToDictionary(key => key.CoreSerial));

                var listNewMobileDevices = await deviceDiscoveryProcess.DiscoverDevices(discoverDevicesContext, mapDevicesCached);

                // Rekeys the returned list by CoreSerial; a duplicate serial in it throws here and
                // fails the run.
                var mapNewMobileDevices = new ConcurrentDictionary<int, JukeboxDevice>(listNewMobileDevices.ToDictionary(key => key.CoreSerial));

                // Removal runs before adding, so the cache ends up holding the serials just
                // returned. Entries it already had keep their old instances, updated in place,
                // except any whose disconnect threw.
                var removedDevices = RemoveDevicesNotFoundAfterDiscovery(mapNewMobileDevices);

                var changedDevices = AddAndUpdateDevices(mapNewMobileDevices);

                // Only added or removed devices publish DiscoveryChangedEvent; field updates to
                // existing devices do not.
                PublishDiscoveryChanged(removedDevices || changedDevices);

                var tryAgain = false;

                do
                {
                    // A connect that fails inside ConnectToDeviceNotificationsInternal leaves that
                    // device in Error, which GetFirstAuthenticatedDevice skips. Each retry pass in
                    // AllFromLogin mode therefore normally tries a different device, and the loop
                    // ends when one connects or none is left.
                    var deviceResult = GetDeviceForConnect();

                    if (deviceResult == null) break;

                    // Only AllFromLogin mode asks for another attempt after a failed connect; other
                    // modes try once.
                    var connected = await ConnectDeviceFromInternals(deviceResult);

                    tryAgain = !connected && discoveryMode == DiscoverMode.AllFromLogin;

                } while (tryAgain);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Cancels the token handed to the discovery process whether it finished or threw,
                // then returns the service to Ready so the background loop may run again.
                m_tokenDiscovery.Cancel();

                m_discoverMode = DiscoverMode.None;

                DiscoverSatus = DiscoverSatus.Ready;

                // Wakes a caller blocked in DiscoverDevices (OnlyCoreSerial mode). Because this is
                // an AutoResetEvent, one waiter is released per Set.
                m_eventDeviceDiscovery.Set();
            }

            // OnlyCoreSerial mode succeeds only when the active device came back authenticated;
            // other modes succeed when any device is authenticated.
            if (discoveryMode == DiscoverMode.OnlyCoreSerial)
            {
                return (ActiveDevice != null) && (ActiveDevice.AuthenticationStatus == DeviceAuthenticationStatus.Authenticated);
            }
            else
            {
                return AreThereAuthenticatedDevices;
            }
        }

        /// <summary>
        /// Publishes DiscoveryNotFoundMachinesEvent(false): in OnlyCoreSerial mode when the active
        /// device ended unauthenticated, otherwise when the result lacks Authenticated and the
        /// request was not turned away.
        /// </summary>
        void ValidateDiscoverResult(DiscoverMode discoveryMode, DiscoverResult discoverResult)
        {
            switch (discoveryMode)
            {
                case DiscoverMode.OnlyCoreSerial:
                    if ((ActiveDevice != null) && (ActiveDevice.AuthenticationStatus != DeviceAuthenticationStatus.Authenticated))
                    {
                        EventAggregator.GetEvent<DiscoveryNotFoundMachinesEvent>().Publish(false);
                    }
                    break;

                case DiscoverMode.AllFromLogin:
                case DiscoverMode.AllBackground:
                    if (!discoverResult.HasFlag(DiscoverResult.Authenticated) && discoverResult != DiscoverResult.OperationInvalid)
                    {
                        EventAggregator.GetEvent<DiscoveryNotFoundMachinesEvent>().Publish(false);
                    }
                    break;
            }
        }

        void InvalidateStateActiveDevice()
        {
            // Depends on DiscoverDevicesInternal having set m_discoverMode just before.
            if ((m_discoverMode == DiscoverMode.OnlyCoreSerial) && (ActiveDevice != null))
            {
                // The active device is normally the cached instance, so this also changes the
                // entry in the snapshot given to the discovery process.
                ActiveDevice.AuthenticationStatus = DeviceAuthenticationStatus.Unknown;
            }
        }

        /// <summary>
        /// Returns true only when the device's notification status ends up Connected; any exception
        /// gives false.
        /// </summary>
        async Task<bool> ConnectDeviceFromInternals(JukeboxDevice device)
        {
            try
            {
                // An open hub connection for the device's IP is taken as connected, without
                // resubscribing or changing the active device.
                if (NotificationsHubManager.IsConnectedDevice(device.IpAddress))
                {
                    device.NotificationConnectionStatus = ConnectionSatus.Connected;
                }
                else
                {
                    // Otherwise this device becomes the active device. Any throw there, including
                    // the one for a failed connect, becomes false through the catch.
                    await SelectActiveDevice(device);
                }
            }
            catch
            {
                return false;
            }
            return device.NotificationConnectionStatus == ConnectionSatus.Connected;
        }

        /// <summary>
        /// AllFromLogin mode picks the first usable authenticated device; every other mode reconnects
        /// the active device, or nothing if it dropped out of the discovered list.
        /// </summary>
        JukeboxDevice GetDeviceForConnect()
        {
            JukeboxDevice deviceResult = null;

            if (m_discoverMode == DiscoverMode.AllFromLogin)
            {
                deviceResult = GetFirstAuthenticatedDevice();
            }
            else
            {
                deviceResult = ActiveDevice;

                // An active device removed from the cache during this run is not reconnected.
                if ((deviceResult != null) && (!ThereDevice(deviceResult.CoreSerial)))
                {
                    return null;
                }
            }
            return deviceResult;
        }

        /// <summary>
        /// Flags combine. Example: one Authenticated device plus one Unknown device, both
        /// notification-connected, after a successful run gives ThereUnAuthenticatedDevices |
        /// ThereAuthenticatedDevices | Authenticated. An empty list gives
        /// NotMachinesFound plus the success or failure flag.
        /// </summary>
        DiscoverResult GetDiscoverResult(bool authenticated)
        {
            DiscoverResult discoverResult = DiscoverResult.None;

            if (!DevicesDiscovered.Any())
            {
                discoverResult = DiscoverResult.NotMachinesFound;
            }
            else
            {
                // The first flag replaces None; the later ones are OR-ed onto it.
                if (AreThereUnAuthenticatedDevices)
                {
                    discoverResult = DiscoverResult.ThereUnAuthenticatedDevices;
                }

                if (AreThereAuthenticatedDevices)
                {
                    discoverResult |= DiscoverResult.ThereAuthenticatedDevices;
                }

                // A device whose notification channel is in Error sets
                // ConnectionFailed.
                if (m_devicesDiscovered.Any(e => e.NotificationConnectionStatus == ConnectionSatus.Error))
                {
                    discoverResult |= DiscoverResult.ConnectionFailed;
                }
            }

            // Always added, even when no devices exist; it carries the answer from
            // DiscoverDevicesInternal.
            discoverResult |= authenticated ? DiscoverResult.Authenticated : DiscoverResult.UnAuthenticated;

            return discoverResult;
        }

        void ContinuedDiscovery()
        {
            // The loop reads this field on every pass, so a later call that replaces it changes
            // which source a running loop checks.
            m_tokenContinuedDiscovery = new CancellationTokenSource();

            // StartNew with an async lambda returns a task that completes at the lambda's first
            // await, so task only tracks the start. The token passed here prevents the start only
            // if it is already cancelled.
            Task task = Task.Factory.StartNew(async () =>
             {
                 // Adiando a descoberta continua
                 await Task.Delay(TimeSpan.FromMinutes(3));

                 while (!m_tokenContinuedDiscovery.IsCancellationRequested)
                 {
                     try
                     {
                         // The round is skipped while a discovery runs, or after
                         // DisconnectFromDevice has left the status Disabled.
                         if (CanDiscovery())
                         {
                             await this.DiscoverDevices(DiscoverMode.AllBackground);
                         }

                         await Task.Delay(TimeSpan.FromMinutes(3));
                     }
                     catch
                     {
                         // Exceptions that DiscoverDevices rethrows land here, and the loop
                         // retries after 50 seconds instead of three minutes.
                         await Task.Delay(TimeSpan.FromSeconds(50));
                     }
                 }

             }, m_tokenContinuedDiscovery.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Only the Ready status allows a background discovery.
        /// </summary>
        bool CanDiscovery()
        {
            if (DiscoverSatus == DiscoverSatus.Ready)
            {
                return true;
            }
            return false;
        }

        private async Task<bool> VerifySessionConnection(JukeboxDevice device)
        {
            if (device != null)
            {
                // A session is verified only while the notifications hub still has a connection
                // for the device's IP.
                if (!NotificationsHubManager.IsConnectedDevice(device.IpAddress))
                {
                    return false;
                }

                return await this.AuthenticationService.VerifyActiveSession(device);
            }
            return false;
        }

        void PublishDiscoveryChanged(bool publish)
        {
            if (publish)
            {
                // The event carries a null payload; it only signals that the cache changed.
                EventAggregator.GetEvent<DiscoveryChangedEvent>().Publish(null);
            }
        }

        /// <summary>
        /// A device with a None notification status still qualifies; only Error ones are
        /// skipped.
        /// </summary>
        JukeboxDevice GetFirstAuthenticatedDevice()
        {
            foreach (var device in DevicesDiscovered)
            {
                if ((device.AuthenticationStatus == DeviceAuthenticationStatus.Authenticated) &&
                    (device.NotificationConnectionStatus != ConnectionSatus.Error))
                {
                    return device;
                }
            }
            return null;
        }

        bool ThereDevice(int coreSerial)
        {
            // Checks a fresh snapshot of the cache by CoreSerial.
            if (DevicesDiscovered.Where(x => x.CoreSerial == coreSerial).FirstOrDefault() == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when at least one cached device was missing from the new discovery and was
        /// removed.
        /// </summary>
        bool RemoveDevicesNotFoundAfterDiscovery(ConcurrentDictionary<int, JukeboxDevice> devicesMapLastDiscoverd)
        {
            var removed = false;

            if (DevicesDiscovered.Count() > 0)
            {
                var coreSerials = DevicesDiscovered.Select(x => x.CoreSerial).ToList();

                var mapJukeboxDevices = new ConcurrentDictionary<int, JukeboxDevice>(DevicesDiscovered.ToDictionary(key => key.CoreSerial));

                // Iterates a separate list of serials, so removing from the cache inside the loop
                // is allowed.
                foreach (var coreSerial in coreSerials)
                {
                    if (!devicesMapLastDiscoverd.ContainsKey(coreSerial))
                    {
                        JukeboxDevice device = null;

                        if (mapJukeboxDevices.TryGetValue(coreSerial, out device))
                        {
                            try
                            {
                                // Disconnect comes before removal. If it throws, the device stays
                                // cached and does not count as removed.
                                NotificationsHubManager.DisconnectFromDeviceNotifications(device);

                                RemoveDeviceFromCache(device);

                                removed = true;
                            }
                            catch (Exception ex)
                            {
                                Logger.WriteError(ex, "Disconnecting from device notifications");
                            }
                        }
                    }
                }
            }
            return removed;
        }

        /// <summary>
        /// Returns true only when a serial new to the cache was added.
        /// </summary>
        bool AddAndUpdateDevices(ConcurrentDictionary<int, JukeboxDevice> newDevicesMap)
        {
            var deviceAdded = false;

            if (newDevicesMap == null)
            { return deviceAdded; }

            var mapJukeboxDevices = new ConcurrentDictionary<int, JukeboxDevice>(DevicesDiscovered.ToDictionary(key => key.CoreSerial));

            foreach (var item in newDevicesMap)
            {
                JukeboxDevice lastDevice = null;

                if (mapJukeboxDevices.TryGetValue(item.Value.CoreSerial, out lastDevice))
                {
                    // Refreshes the cached instance in place, so references held elsewhere stay
                    // current. Its return value is ignored, so updates alone never report a
                    // change.
                    UpadateDevice(item.Value, lastDevice);
                }
                else
                {
                    AddDeviceToCache(item.Value);

                    deviceAdded = true;
                }

                if ((ActiveDevice != null) && (ActiveDevice.CoreSerial == item.Value.CoreSerial))
                {
                    // When the active device is the cached instance, the call above has already
                    // copied the fields. This call then finds no difference and resets its
                    // notification status to None, which ConnectDeviceFromInternals later restores
                    // if the hub is still connected.
                    UpadateDevice(item.Value, m_activeDevice);
                }
            }
            return deviceAdded;
        }

        /// <summary>
        /// Subscribes to notification events and then opens the hub connection; the status it
        /// leaves on the device tells callers whether this worked.
        /// </summary>
        private async Task ConnectToDeviceNotificationsInternal(JukeboxDevice device, bool failureNotify = false)
        {
            try
            {
                await NotificationEventsService.Subscribe(device);

                await NotificationsHubManager.ConnectToDeviceNotifications(device);
            }
            catch
            {
                if (failureNotify)
                {
                    EventAggregator.GetEvent<DiscoveryNotFoundMachinesEvent>().Publish(true);
                }

                // The original exception is replaced by an ArgumentException naming the serial.
                throw new ArgumentException(string.Format("Error connecting to the device: {0} ", device.CoreSerial));
            }
            finally
            {
                // Runs on success and on failure, so the status reflects the hub and not whether
                // the calls above threw. When failureNotify is true and the connect failed,
                // DiscoveryNotFoundMachinesEvent(true) can be published both here and in the
                // catch.
                var connected = NotificationsHubManager.IsConnectedDevice(device.IpAddress);

                device.NotificationConnectionStatus = connected ? ConnectionSatus.Connected : ConnectionSatus.Error;

                if (!connected)
                {
                    EventAggregator.GetEvent<DiscoveryNotFoundMachinesEvent>().Publish(true);
                }
            }
        }

        async Task DisconnectFromDeviceNotifications(JukeboxDevice device)
        {
            try
            {
                NotificationsHubManager.DisconnectFromDeviceNotifications(m_activeDevice);

                await NotificationEventsService.Unsubscribe(m_activeDevice);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so callers go on to change the active
                // device.
                Logger.WriteError(ex, string.Format("Error disconnecting from the device: {0}  ", device.CoreSerial));
            }
        }

        /// <summary>
        /// Copies discovery fields into destination when any of them changed. A source reporting
        /// AuthenticationFailed never overwrites the cached state. Returns true only when a copy
        /// happened.
        /// </summary>
        bool UpadateDevice(JukeboxDevice source, JukeboxDevice destination)
        {
            if ((source != null) && (destination != null) && (source.AuthenticationStatus != DeviceAuthenticationStatus.AuthenticationFailed))
            {
                if ((source.AuthorizedPolicies != destination.AuthorizedPolicies) ||
                    (source.AuthenticationStatus != destination.AuthenticationStatus) ||
                    (source.IpAddress != destination.IpAddress) || (source.Token != destination.Token))
                {
                    lock (m_lock)
                    {
                        // DiscoveryTime is copied along with the other fields but plays no part in
                        // the change test.
                        destination.DiscoveryTime = source.DiscoveryTime;

                        destination.AuthenticationStatus = source.AuthenticationStatus;
                        destination.AuthorizedPolicies = source.AuthorizedPolicies;

                        destination.IpAddress = source.IpAddress;
                        destination.Token = source.Token;
                    }
                    return true;
                }
            }

            // When nothing was copied, the notification status becomes None, so connection
            // state is rechecked later.
            destination.NotificationConnectionStatus = ConnectionSatus.None;

            return false;
        }

        void VerifyDevicesContext()
        {
            if (m_discoverDevicesContext == null)
            {
                throw new Exception("There are no credentials for authentication");
            }
        }

        void VerifyActiveDevice()
        {
            if (ActiveDevice == null)
            {
                throw new Exception("There are no active device to get core serial");
            }
        }

        private void AddDeviceToCache(JukeboxDevice jukeboxDevice)
        {
            lock (m_lock)
            {
                // Adds without checking for an existing serial; AddAndUpdateDevices calls it only
                // for serials absent from its snapshot.
                m_devicesDiscovered.Add(jukeboxDevice);
            }
        }

        private void RemoveDeviceFromCache(JukeboxDevice jukeboxDevice)
        {
            lock (m_lock)
            {
                // List.Remove drops the first entry equal to the given device, and does nothing if
                // there is none.
                m_devicesDiscovered.Remove(jukeboxDevice);
            }
        }
    }
}
