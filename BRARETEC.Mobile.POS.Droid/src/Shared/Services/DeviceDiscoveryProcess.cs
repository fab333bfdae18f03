/*
 * Finds devices on the local network over UDP and authenticates them, one discovery round per
 * DiscoverDevices call. The call starts a task that keeps sending a HELLO datagram and a task that
 * reads token answers; each new device is sent a confirmation and queued. Meanwhile the call
 * awaits a loop that authenticates queued devices one at a time, first reusing a live session from
 * the caller's device map and otherwise logging in with the context's credentials. When that loop
 * ends, the shared token source is cancelled, which stops the sender and listener and closes the
 * receive socket. The lock-guarded list of devices is shared by the listener and the loop, and is
 * returned with each device's final status.
 */
namespace BRARETEC.Mobile.POS.Shared.Services
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using BRARETEC.Mobile.POS.Core;
    using BRARETEC.Mobile.POS.Infrastructure;
    using BRARETEC.Mobile.POS.Notifications;
    using BRARETEC.Mobile.POS.Services.Contracts;
    using BRARETEC.Mobile.POS.Shared.Core;
    using BRARETEC.SharedCashier.PortableTypes;
    using BRARETEC.SharedCashier.PortableTypes.Security;
    
    public class DeviceDiscoveryProcess: IDeviceDiscoveryProcess
    {
        /// <summary>
        /// Devices from earlier rounds, keyed by core serial and supplied by the caller; only read
        /// here, by VerifyActiveSession, to reuse a live session.
        /// </summary>
        ConcurrentDictionary<int, JukeboxDevice> m_devicesMap;
        /// <summary>
        /// Core serial the caller is looking for; the authentication loop stops right after trying
        /// the device that reports it, whether or not it succeeds.
        /// </summary>
        int m_coreSerial;

        /// <summary>
        /// Devices that answered in this round, in arrival order, each carrying its authentication
        /// status; written by the listener task and read by the authentication loop, always under
        /// m_lock.
        /// </summary>
        List<JukeboxDevice> m_devicesDiscovered;

        const string MessageDiscovery = "HELLO FROM MOBILE DEVICE";

        /// <summary>
        /// Remote port that receives both the HELLO datagrams and the per-device confirmations.
        /// </summary>
        const int DiscoveryPort = 9050;
        /// <summary>
        /// Local port bound once per round to receive device answers.
        /// </summary>
        const int AckPort = 9051;
        const int MaxMainTaskRunningTime = 1200; // milliseconds

        /// <summary>
        /// The address the discovery message is sent to; the broadcast address unless set.
        /// </summary>
        const string PreferenceDiscoveryAddress = "BRARETEC.POS.DiscoveryAddress";

        public ILoggerService Logger { get; set; }
        public IAuthenticationService AuthenticationService { get; set; }
        public INotificationsHubManager NotificationsHubManager { get; set; }
        public INotificationEventsSubscriptionService NotificationEventsService { get; set; }
        public ISettings Settings { get; set; }

        /// <summary>
        /// Guards m_devicesDiscovered, which the listener task and the authentication loop use
        /// concurrently.
        /// </summary>
        object m_lock = new object();

        public DeviceDiscoveryProcess()
        {
            m_devicesDiscovered = new List<JukeboxDevice>();
            m_devicesMap = new ConcurrentDictionary<int, JukeboxDevice>();
        }

        /// <summary>
        /// Resets the per-round state, then starts the sender and listener without awaiting them,
        /// so they run in the background until the token source is cancelled. Only the
        /// authentication loop is awaited. Its end, by deadline, wanted serial or cancellation, is
        /// what ends the whole round through the finally block.
        /// </summary>
        public async Task<List<JukeboxDevice>> DiscoverDevices(DiscoverDevicesContext ctx, ConcurrentDictionary<int, JukeboxDevice> devicesMap)
        {
            m_coreSerial = ctx.CoreSerial;
            m_devicesMap = devicesMap;
            m_devicesDiscovered = new List<JukeboxDevice>();
            try
            {
                BroadcastDiscoveryMessage(ctx.CancellationDiscovery);
                ListenDevicesAnswers(ctx.CancellationDiscovery);

                await AuthenticateDiscoveredDevices(ctx, ctx.CancellationDiscovery);
                
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "General failure discovering devices");
                throw e;
            }
            finally
            {
                // Cancelling here, even after an error, is what stops the broadcast loop, ends the
                // listener loop and lets the waiting task close the UDP receiver.
                ctx.CancellationDiscovery.Cancel();
            }

            return m_devicesDiscovered;
        }

        bool AreThereDevices { get { lock (m_lock) { return m_devicesDiscovered.Any(); } } }

        /// <summary>
        /// Polls the discovered list and authenticates one pending device per pass. Every path of
        /// AuthenticateDevice moves a device out of NotAuthenticated, so each device gets one
        /// attempt. Errors are logged, not rethrown, so DiscoverDevices still returns whatever was
        /// found.
        /// </summary>
        Task AuthenticateDiscoveredDevices(DiscoverDevicesContext ctx, CancellationTokenSource signalCancellationDiscovery)
        {
           return Task.Run(async () =>
            {

                try
                {
                    bool finalSignal = false;
                    bool worstCases = false;

                    DateTime startTime = DateTime.Now;
                    DateTime finishTime = startTime.AddMilliseconds(MaxMainTaskRunningTime);

                    while (!finalSignal)
                    {
                        if (signalCancellationDiscovery.IsCancellationRequested)
                            break;

                        var device  = GetNextDevicePendingToAuthenticate();
                        if(device != null)
                        {
                            await AuthenticateDevice(ctx, device);

                            if (device.CoreSerial == m_coreSerial)
                                break;
                        }

                        // The deadline is checked only when nothing is pending, so a steady stream
                        // of new answers keeps the loop running past finishTime.
                        if(!AreTherePendingDevicesToAuthenticate())
                        {

                            DateTime now = DateTime.Now;
                            // With no answers at all, the window is doubled once. Example: start
                            // at 0 ms with finish at 1200 ms. At 1200 ms the list is still empty,
                            // so finish moves to 2400 ms and the loop ends at about 2400 ms. If
                            // any device answered before 1200 ms, the loop ends at 1200 ms once
                            // none is pending.
                            if ((now - startTime).TotalMilliseconds >= MaxMainTaskRunningTime & !worstCases & !AreThereDevices)
                            {
                                finishTime = finishTime.AddMilliseconds(MaxMainTaskRunningTime);
                                worstCases = true;
                            }

                            if (now >= finishTime)
                                finalSignal = true;


                            // Short pause while idle so the loop does not spin while waiting for
                            // answers.
                            await Task.Delay(50);
                        }
                    }
                }
                catch(Exception e)
                {
                    Logger.WriteError(e, "Fail authenticating discovered devices");
                }
            }, signalCancellationDiscovery.Token);
        }

        /// <summary>
        /// Two tasks share the udpReceiver variable. One blocks until cancellation and then closes
        /// the socket. The other receives answers in a loop. Closing the socket is what interrupts
        /// a pending ReceiveAsync, which ListenDeviceAnswer turns into a null result.
        /// </summary>
        void ListenDevicesAnswers(CancellationTokenSource signalCancellationDiscovery)
        {
            UdpClient udpReceiver = null;
            
			Task.Factory.StartNew(() =>
			{
				signalCancellationDiscovery.Token.WaitHandle.WaitOne();

				if (udpReceiver != null)
					udpReceiver.Close();
				
			}, TaskCreationOptions.LongRunning);

			Task.Factory.StartNew(async () =>
			{
				while (!signalCancellationDiscovery.IsCancellationRequested)
				{
					try
					{
						// One socket for the whole round: machines answering the same HELLO reply at once.
						JukeboxDevice device = await ListenDeviceAnswer(udpReceiver ?? (udpReceiver = new UdpClient(AckPort)));
						// Duplicates are found with List.Contains, so it is the device type's
						// equality that decides whether a repeated answer counts as new. Only new
						// devices are confirmed and queued.
						if (device != null && !IsDeviceAlreadyDiscovered(device))
						{
                            this.SendConfirmationMessage(signalCancellationDiscovery, device);
							AddPendingToAuthenticateDevice(device);
						}
					}
					catch (Exception e)
					{
						Logger.WriteError(e, "Listening device discovering answers");
					}
				}

			},
			signalCancellationDiscovery.Token,
			TaskCreationOptions.LongRunning,
			TaskScheduler.Default);
    	}

        /// <summary>
        /// Sends HELLO every 200 ms on one UdpClient until cancellation, so a 1200 ms round sends
        /// about six of them. Send errors are logged inside SendBroadcastMessage and do not stop
        /// the loop.
        /// </summary>
        void BroadcastDiscoveryMessage(CancellationTokenSource signalCancellationDiscovery)
        {
            Task.Factory.StartNew(async () =>
           {

               using (var udpClient = new UdpClient())
               {
                   while (!signalCancellationDiscovery.IsCancellationRequested)
                   {
                       await SendBroadcastMessage(udpClient);

                       await Task.Delay(200);
                   }
               }
           }, signalCancellationDiscovery.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Sends the device's TokenDiscovery back to its IP on DiscoveryPort up to five times, 150
        /// ms apart, which is about 750 ms, stopping early on cancellation. A send error ends the
        /// remaining repeats and is only logged.
        /// </summary>
        void SendConfirmationMessage(CancellationTokenSource cancelToken, JukeboxDevice jukeboxDevice)
        {
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    using (var udpClient = new UdpClient())
                    {
                        int iteration = 0;
                        IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(jukeboxDevice.IpAddress), DiscoveryPort);
                        while (!cancelToken.IsCancellationRequested && iteration < 5)
                        {
                            await SendUdpMessage(udpClient, jukeboxDevice.TokenDiscovery, endPoint);
                            await Task.Delay(150);
                            iteration++;
                        }
                    }
                }
                catch(Exception ex)
                {
                    Logger.WriteError(ex, "Sending device cnfirmation message");
                }
				
			}, cancelToken.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);

        }

        /// <summary>
        /// Reads the target address from settings on every send, falling back to 255.255.255.255. A
        /// value that cannot be parsed is logged and yields false rather than an exception.
        /// </summary>
        async Task<bool> SendBroadcastMessage(UdpClient udpClient)
        {
            try
            {
                var address = Settings.GetValueOrDefault(PreferenceDiscoveryAddress, IPAddress.Broadcast.ToString());
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(address), DiscoveryPort);
                return await SendUdpMessage(udpClient, MessageDiscovery, endPoint);
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "Sending device discovery message");
            }

            return false;
        }

        async Task<bool> SendUdpMessage(UdpClient udpClient, string message, IPEndPoint endPoint)
        {
            byte[] dgram = Encoding.UTF8.GetBytes(message);
            // Without EnableBroadcast the socket refuses to send to a broadcast address.
            udpClient.EnableBroadcast = true;
            udpClient.MulticastLoopback = true;

            Logger.WriteDebug("Sending discovery message via UDP");
            await udpClient.SendAsync(dgram, dgram.Length, endPoint);
            Logger.WriteDebug("Device discovery message sent");
            return true;
        }

        /// <summary>
        /// Waits for one datagram and turns a valid identity token into a device. It returns null
        /// on an invalid token, on any receive error, and silently when the socket was closed by
        /// cancellation.
        /// </summary>
        async Task<JukeboxDevice> ListenDeviceAnswer(UdpClient udpReceiver)
        {
            JukeboxDevice device = null;

            try
            {
                var receivedResult = await udpReceiver.ReceiveAsync();

                Logger.WriteInformation("Processing answer from device");

                var message = Encoding.UTF8.GetString(receivedResult.Buffer);
                if(message != null)
                {
                    var machineIdentityToken = new MachineIdentityToken();
                    var tokenInfo = machineIdentityToken.UnPackToken(message);
                    if (tokenInfo.IsValid)
                    {
                        // The IP address comes from the datagram's sender, not from the token; the
                        // raw message is kept with the device.
                        device = new JukeboxDevice(tokenInfo.NameDevice, receivedResult.RemoteEndPoint.Address.ToString(), tokenInfo.CoreSerial, DateTime.Now, message);
                        Logger.WriteInformation("Received answer from device: {0} - IP Address: {1} ", device.Name, device.IpAddress);
                    }   
                    else 
                        Logger.WriteError("Device discovery corrupted answer token");
                }
                else
                    Logger.WriteError("Device discovery invalid answer token");
                
            }
            catch (ObjectDisposedException)
            {
            }
            catch(Exception e)
            {
                device = null;
                Logger.WriteError(e, "Fail receiving data from UDP socket");
            }

            return device;
        }

        /// <summary>
        /// FirstOrDefault keeps arrival order, so devices are authenticated in the order they
        /// answered; returns null when none is pending.
        /// </summary>
        JukeboxDevice GetNextDevicePendingToAuthenticate()
        {
            lock (m_lock)
            {
                JukeboxDevice jukeboxDevice = null;
                if (m_devicesDiscovered != null)
                    jukeboxDevice = m_devicesDiscovered.FirstOrDefault(e => e.AuthenticationStatus == DeviceAuthenticationStatus.NotAuthenticated);
                return jukeboxDevice;
            }

        }

        bool AreTherePendingDevicesToAuthenticate()
        {
            lock (m_lock)
            {
                if (m_devicesDiscovered != null)
                    return m_devicesDiscovered.Any(e => e.AuthenticationStatus == DeviceAuthenticationStatus.NotAuthenticated);
                return false;
            }
        }

        void AddPendingToAuthenticateDevice(JukeboxDevice jukeboxDevice)
        {
            lock (m_lock)
            {
                m_devicesDiscovered.Add(jukeboxDevice);
            }
        }

        bool IsDeviceAlreadyDiscovered(JukeboxDevice device)
        {
            lock (m_lock)
            {
                return m_devicesDiscovered.Contains(device);
            }
        }

        /// <summary>
        /// Reuses a session only if the caller's map holds a device with the same core serial, the
        /// notifications hub reports this IP as connected, and the authentication service confirms
        /// the cached device's session.
        /// </summary>
        async Task<bool> VerifyActiveSession(JukeboxDevice device)
        {
             JukeboxDevice cachedDevice = null;
             if (m_devicesMap.TryGetValue(device.CoreSerial, out cachedDevice))
             {
                if(!NotificationsHubManager.IsConnectedDevice(device.IpAddress))
                    return false;

                if (await AuthenticationService.VerifyActiveSession(cachedDevice))
                {
                    // The session goes on, so the device keeps its token and rights.
                    device.Token = cachedDevice.Token;
                    device.AuthorizedPolicies = cachedDevice.AuthorizedPolicies;
                    return true;
                }

             }

            return false;
        }

        /// <summary>
        /// Tries session reuse first and falls back to a credential login with the context's
        /// username and password. It always leaves the device Authenticated or
        /// AuthenticationFailed.
        /// </summary>
        async Task<bool> AuthenticateDevice(DiscoverDevicesContext ctx, JukeboxDevice device)
        {
            try
            {
                if(await VerifyActiveSession(device))
                {
                    device.AuthenticationStatus = DeviceAuthenticationStatus.Authenticated;
                    return true;
                }

                AuthenticationResultInfo result = await AuthenticationService.AuthenticateDevice(device, ctx.Username, ctx.Password);
                // A successful login that grants no policies (SecurityPolicies.None) is still
                // treated as a failure.
                if (result.Status == AuthenticationStatus.Authenticated && result.AuthorizedPolicies != SecurityPolicies.None)
                {
                    device.AuthenticationStatus = DeviceAuthenticationStatus.Authenticated;
                    device.Token = result.AuthenticationToken;
                    device.AuthorizedPolicies = result.AuthorizedPolicies;

                    return true;
                }
                else
                {
                    device.AuthenticationStatus = DeviceAuthenticationStatus.AuthenticationFailed;
                    Logger.WriteWarning("Device {0} was not authenticated", device.CoreSerial);
                }
            }
            catch(Exception e)
            {
                // An exception from either session reuse or login marks the device failed so the
                // loop does not pick it again.
                device.AuthenticationStatus = DeviceAuthenticationStatus.AuthenticationFailed;
                Logger.WriteError(e, "Fail authenticating device: {0}", device.CoreSerial);
            }

            return false;
        }
    }
}
