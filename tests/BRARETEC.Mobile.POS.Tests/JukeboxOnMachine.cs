using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JukeboxStandIn;
using Microsoft.AspNetCore.Connections;

namespace BRARETEC.Mobile.POS.Tests
{
    /// <summary>The jukebox replacement started in-process on a loopback address (its ports are fixed).</summary>
    public sealed class JukeboxOnMachine : IDisposable
    {
        public JukeboxOnMachine(string address = "127.0.0.1", int? serial = null, string name = null, int hubPort = 47779)
        {
            // Another test run may still hold the fixed ports for a while: wait for them.
            for (DateTime end = DateTime.UtcNow.AddSeconds(60); ; Thread.Sleep(500))
            {
                try
                {
                    Host = JukeboxHost.StartAsync(new Options { Bind = IPAddress.Parse(address), Serial = serial, Name = name, HubPort = hubPort }).GetAwaiter().GetResult();
                    return;
                }
                catch (Exception e) when ((e is SocketException { SocketErrorCode: SocketError.AddressAlreadyInUse } || e.InnerException is AddressInUseException) && DateTime.UtcNow < end)
                {
                }
            }
        }

        public JukeboxHost Host { get; }

        public Machine Machine => Host.Machine;

        /// <summary>Reads the machine's state under its lock.</summary>
        public T Read<T>(Func<Machine, T> read)
        {
            lock (Machine.Gate)
            {
                return read(Machine);
            }
        }

        /// <summary>The app started and signed in as the manager, its shell and first tab (the places) loaded.</summary>
        public static AppOnDevice SignedIn()
        {
            var app = new AppOnDevice();
            app.WaitForPage<Views.LogInPage>();
            app.SignIn("gerente", "gerente123");
            app.WaitForShell();
            return app;
        }

        public void Dispose() => Host.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
