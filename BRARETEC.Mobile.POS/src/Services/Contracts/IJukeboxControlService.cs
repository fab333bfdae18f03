/*
 * Remote controls for a jukebox device: volume, mute, playback and credits, plus opening its
 * control panel, with each call returning a bool result asynchronously.
 */
using System.Threading.Tasks;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.Mobile.POS.Core;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public interface IJukeboxControlService
	{
		Task<bool> VolumeUp(JukeboxDevice device);
		Task<bool> VolumeDown(JukeboxDevice device);
		Task<bool> Mute(JukeboxDevice device);
		Task<bool> Play(JukeboxDevice device);
		Task<bool> Pause(JukeboxDevice device);
		Task<bool> Stop(JukeboxDevice device);
		Task<bool> StopAll(JukeboxDevice device);
		Task<bool> SetCredits(JukeboxDevice device);
		Task<bool> OpenControlPanel(JukeboxDevice device);
	}
}
