/*
 * Describes a discovered jukebox device by its name, address, core serial, discovery time and
 * tokens, together with its authentication and notification connection state. The full constructor
 * starts a device as not authenticated with no notification connection, and Clone copies most of
 * the state into a new instance. Equality and hashing go only by the trimmed IP address, so two
 * entries with the same address count as the same device whatever their other fields hold.
 */
using System;
using BRARETEC.SharedCashier.PortableTypes.Security;

namespace BRARETEC.Mobile.POS.Core
{
    public class JukeboxDevice
    {
        public JukeboxDevice() { }
        /// <summary>
        /// The status values are not parameters, so every device built here starts NotAuthenticated
        /// with connection status None.
        /// </summary>
        public JukeboxDevice(string name, string ipAddress, int coreSerial, DateTime discoveryTime, string tokenDiscovery)
        {
            Name = name;
            IpAddress = ipAddress;
            CoreSerial = coreSerial;
            DiscoveryTime = discoveryTime;
            AuthenticationStatus = DeviceAuthenticationStatus.NotAuthenticated;
            NotificationConnectionStatus = ConnectionSatus.None;
            TokenDiscovery = tokenDiscovery;

        }

        /// <summary>
        /// TokenDiscovery is not among the copied members, so the clone's discovery token stays
        /// null.
        /// </summary>
        public JukeboxDevice Clone()
        {
            return new JukeboxDevice()
            {
                Name = this.Name,
                IpAddress = this.IpAddress,
                CoreSerial = this.CoreSerial,
                DiscoveryTime = this.DiscoveryTime,
                AuthenticationStatus = this.AuthenticationStatus,
                AuthorizedPolicies = this.AuthorizedPolicies,
                Token = this.Token,
                NotificationConnectionStatus = this.NotificationConnectionStatus
            };
        }

        public string Name { get; private set; }
        public string IpAddress { get; set; }
        public int CoreSerial { get; private set; }

        /// <summary>
        /// Estado de autenticación del equipo ARION al JUKEBOX
        /// </summary>
        public DeviceAuthenticationStatus AuthenticationStatus { get; set; }

        /// <summary>
        /// Authentication Token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Discovery Token
        /// </summary>
        public string TokenDiscovery { get; private set; }

        /// <summary>
        /// Authorized policies
        /// </summary>
        public SecurityPolicies AuthorizedPolicies { get; set; }

        /// <summary>
        /// Hora de último descubrimiento del Jukebox
        /// </summary>
        public DateTime DiscoveryTime { get; set; }

        /// <summary>
        /// Estado de la conexión de notificaciones con el Jukebox.
        /// </summary>
        public ConnectionSatus NotificationConnectionStatus { get; set; }

        /// <summary>
        /// Display text joining the core serial and the IP address with a dash.
        /// </summary>
        public string Description
        {
            get
            {
                return $"{CoreSerial} - {IpAddress}";
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            JukeboxDevice other = obj as JukeboxDevice;
            if (other == null)
            {
                return false;
            }
            else
            {
                // Surrounding whitespace is ignored in the comparison, and a null IpAddress on
                // either side throws.
                return other.IpAddress.Trim() == this.IpAddress.Trim();
            }
        }
        /// <summary>
        /// Hashes the same trimmed address that Equals compares, so devices that are equal always
        /// produce equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.IpAddress.Trim().GetHashCode();
        }

	}
}
