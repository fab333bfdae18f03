using Microsoft.Practices.Prism.PubSubEvents;
using System.Linq;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Event to notified thar aplication change from sleep to resume state.
    /// </summary>
    public class ApplicationResumeEvent : PubSubEvent<object>
    {
    }
}
