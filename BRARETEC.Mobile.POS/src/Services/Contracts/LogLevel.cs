/*
 * Log severity levels, ordered from Error down to Debug.
 */
namespace BRARETEC.Mobile.POS.Services.Contracts
{
	public enum LogLevel
	{
		Error,
		Warning,
		Information,
		Debug
	}
}
