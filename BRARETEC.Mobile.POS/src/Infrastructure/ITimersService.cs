using System;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Provides a way for starting a new timer Task
	/// </summary>
	public interface ITimersService
	{ 
		/// <summary>
		/// Start a new one shoot timer
		/// </summary>
		/// <param name="dueTime">A TimeSpan specifying the time interval between the start of a transaction and elapsed first delegated.</param>
		void StartOneShootTimer(TimeSpan dueTime, Action<object> action, object state);
	}
}
