/*
 * Runs an action once after a delay on a thread-pool timer, then stops and disposes that timer.
 */
using System;
using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
    public class TimersService : ITimersService
    {
		public void StartOneShootTimer(TimeSpan dueTime, Action<object> action, object state)
        {            
			// Created disarmed, then armed, so timer is assigned before the callback reads it; 2.5
			// s becomes 2500 ms.
			System.Threading.Timer timer = null;

			timer = new System.Threading.Timer((object s) =>  { 
				action(s); 
				if (timer != null) {
					timer.Change (-1, -1);
					timer.Dispose ();
                }
			}, state, -1, -1);

 			timer.Change((Int64)dueTime.TotalMilliseconds, -1);
		}

    }
}
