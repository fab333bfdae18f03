/*
 * Nine control actions funnel into Call, which builds a service for the given device with
 * CreateService, invokes the action with no arguments expecting a bool, and routes the call
 * through HandleCallTaskDispatch. Every action name comes from nameof, so the method name is the
 * name sent to the device.
 */
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Services.Contracts;

namespace BRARETEC.Mobile.POS.Services
{
    /// <summary>
    /// Each control action calls the device's action of the same name on the "JukeboxControl"
    /// controller.
    /// </summary>
    public class JukeboxControlService : ServiceBase, IJukeboxControlService
    {
        public Task<bool> VolumeUp(JukeboxDevice device)
        {
            // For example VolumeUp sends the action "VolumeUp"; renaming a method here changes the
            // action the device is asked to run.
            return Call(device, nameof(VolumeUp));
        }

        public Task<bool> VolumeDown(JukeboxDevice device)
        {
            return Call(device, nameof(VolumeDown));
        }

        public Task<bool> Mute(JukeboxDevice device)
        {
            return Call(device, nameof(Mute));
        }

        public Task<bool> Play(JukeboxDevice device)
        {
            return Call(device, nameof(Play));
        }

        public Task<bool> Pause(JukeboxDevice device)
        {
            return Call(device, nameof(Pause));
        }

        public Task<bool> Stop(JukeboxDevice device)
        {
            return Call(device, nameof(Stop));
        }

        public Task<bool> StopAll(JukeboxDevice device)
        {
            return Call(device, nameof(StopAll));
        }

        public Task<bool> SetCredits(JukeboxDevice device)
        {
            return Call(device, nameof(SetCredits));
        }

        public Task<bool> OpenControlPanel(JukeboxDevice device)
        {
            return Call(device, nameof(OpenControlPanel));
        }

        private Task<bool> Call(JukeboxDevice device, string action)
        {
            // CreateService runs on every call with the device passed in, so one instance can
            // drive different devices; the null is the empty argument list.
            return HandleCallTaskDispatch(() => CreateService(device).Call<bool>(action, null));
        }
    }
}
