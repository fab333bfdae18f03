namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Supported client application platforms
	/// </summary>
	public enum Platform
	{
		/// <summary>
		/// Android is 0, so a default Platform value means Android rather than unknown.
		/// </summary>
		Android,
		iOS,
		WindowsPhone,
		Windows
	}
}
