using BRARETEC.Mobile.POS.Core;
using Microsoft.Practices.Prism.PubSubEvents;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Event to notify that one device jukebox has selected
    /// </summary>
    public class DeviceChangedEvent : PubSubEvent<JukeboxDevice>
    {
    }
}
