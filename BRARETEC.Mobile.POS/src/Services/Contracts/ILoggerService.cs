using System;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	/// <summary>
	/// Provides a console and file print out during program execution.
	/// </summary>
	public interface ILoggerService
	{
		/// <summary>
		/// The format and parameters follow string.Format rules.
		/// </summary>
		void WriteError(string format, params object[] parameters);
		/// <summary>
		/// Logs the exception together with the formatted message.
		/// </summary>
		void WriteError(Exception ex, string format, params object[] parameters);

		void WriteWarning(string format, params object[] parameters);

		void WriteInformation(string format, params object[] parameters);

		void WriteDebug(string format, params object[] parameters);
	}
}
