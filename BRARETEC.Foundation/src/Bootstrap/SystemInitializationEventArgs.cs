/*
 * Event payload for startup progress: a notification kind, the current step and a progress number.
 */
using System;

namespace BRARETEC.Foundation.Bootstrap
{
    public class SystemInitializationEventArgs
    {
        public SystemInitializationNotification Notification { get; set; }
        public InitializationStep Step { get; set; }
        public int Progress { get; set; }
    }
}
