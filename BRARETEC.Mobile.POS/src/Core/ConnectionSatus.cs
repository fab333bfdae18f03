namespace BRARETEC.Mobile.POS.Core
{
	/// <summary>
	/// Specifies the connection status
	/// </summary>
	public enum ConnectionSatus
	{
		/// <summary>
		/// None is 0 and means no attempt has been made yet, as distinct from Error.
		/// </summary>
		None,
		Connected,
		Error
	}
}
