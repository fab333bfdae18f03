using System.Globalization;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Keeps the formatting culture for data separate from the UI culture, so the two can differ.
	/// </summary>
	public interface ILocalizationService
	{
		/// <summary>
		/// Sets the culture used by StringFormat and StringFormatToCurrency, not the UI language.
		/// </summary>
		void SetCultureToFormatData(string culture);
		CultureInfo GetCurrentCultureInfo();

		/// <summary>
	    /// Return a string that represents the format requested with the data
	    /// </summary>
	    /// <param name="format">Format</param>
	    /// <param name="values">Data, spread over {0}, {1}, and so on</param>
	    string StringFormat(string format, params object[] values);

		/// <summary>
		/// Return a string that represents the format requested with the data for currency format
		/// </summary>
		/// <param name="value">Data</param>
		/// <param name="decimals">The number of decimals you want to display</param>
		string StringFormatToCurrency(object value, int decimals = 0);

		/// <summary>
		/// Sets the culture for UI text; GetCurrentUICultureInfo reads it back.
		/// </summary>
		void SetUICulture(string culture);
		CultureInfo GetCurrentUICultureInfo();
	}
}
