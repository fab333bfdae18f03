namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Provides simple functionality for saving base type values in a unit dictionary collection
	/// </summary>
	public interface ISettings
	{
		/// <summary>
		/// The bool result tells the caller whether the value was stored or updated.
		/// </summary>
		bool AddOrUpdateValue<T>(string key, T value);
		void Remove(string key);

		/// <summary>
		/// Returns defaultValue when the key is absent; if it is omitted, that is default(T), such
		/// as 0, false or null.
		/// </summary>
		T GetValueOrDefault<T>(string key, T defaultValue = default(T));
	}
}
