namespace BRARETEC.Mobile.POS.Core
{
	/// <summary>
	/// Specifies the device authentication status
	/// </summary>
	public enum DeviceAuthenticationStatus
	{
		/// <summary>
		/// NotAuthenticated is 0 and is the default state of a newly created value.
		/// </summary>
		NotAuthenticated,
		AuthenticationFailed,
		Authenticated,
		Discarded,
		/// <summary>
		/// The active device was invalidated and is being checked again.
		/// </summary>
		Unknown
	}
}
