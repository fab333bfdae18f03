/*
 * Holds a username, password, cancellation token source and integer core serial as plain settable
 * properties, with no checks or logic.
 */
using System.Threading;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
    public class DiscoverDevicesContext
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public CancellationTokenSource CancellationDiscovery { get; set; }
        public int CoreSerial { get; set; }
    }
}
