/*
 * Offers jukebox control commands that work offline. Every action except StopAll ignores the
 * device and returns an already finished task holding true, so awaiting callers never wait or see
 * a failure. StopAll instead builds a service from the device through the inherited CreateService
 * and hands back the result of its "StopAll" call. No state is kept, so the calls can come in any
 * order.
 */
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.SharedCashier.PortableTypes;

namespace BRARETEC.Mobile.POS.Services
{
	public class JukeboxControlServiceMock: ServiceBase, IJukeboxControlService
	{
	    /// <summary>
	    /// Each control action reports success without contacting any device.
	    /// </summary>
	    public Task<bool> VolumeUp(JukeboxDevice device)
	    {
            return Task.FromResult(true);
	    }

        public Task<bool> VolumeDown(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }

        public Task<bool> Mute(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }

        public Task<bool> Play(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }

        public Task<bool> Pause(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }

        public Task<bool> Stop(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }

        public Task<bool> StopAll(JukeboxDevice device)
        {
            // Unlike the other actions, StopAll goes through CreateService to the device, so it
            // needs a reachable jukebox.
            return CreateService(device).Call<bool>("StopAll", null);
        }

        /// <summary>
        /// No credit amount is taken and the device is not read, so every call returns true
        /// whatever the device.
        /// </summary>
        public Task<bool> SetCredits(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }

        public Task<bool> OpenControlPanel(JukeboxDevice device)
        {
            return Task.FromResult(true);
        }
    }
}
