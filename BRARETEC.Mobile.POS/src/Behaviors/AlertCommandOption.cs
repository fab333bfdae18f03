namespace BRARETEC.Mobile.POS.Behaviors
{
	/// <summary>
	/// Represents the command options of an alert
	/// </summary>
	public enum AlertCommandOption
	{
		/// <summary>
		/// Members keep their implicit order from 0, so inserting a member renumbers every later
		/// one.
		/// </summary>
		OK,
		Cancel,
		OKCancel,
		Yes,
		No,
		YesNo,
		Retry,
		RetryCancel,
		Options,
	}
}
