using System;

namespace BRARETEC.Mobile.POS.Behaviors
{
	/// <summary>
	/// Generic action contract; both arguments and the result are untyped, so each implementation
	/// must cast and check them itself.
	/// </summary>
	public interface IAction
    {
        /// <summary>
        /// Implement this method to deliver the action
        /// </summary>
        /// <param name="sender">Associated object</param>
        /// <param name="parameter">Action data</param>
        /// <returns>The result of the action</returns>
        object Execute(object sender, object parameter);
    }
}
