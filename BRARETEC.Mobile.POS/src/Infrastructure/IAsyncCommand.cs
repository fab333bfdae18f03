using System.Threading.Tasks;
using System.Windows.Input;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Extend the functionality of ICommand to support async operations
	/// </summary>
	public interface IAsyncCommand: ICommand
	{
		/// <summary>
		/// Awaitable counterpart of Execute, so callers can observe completion and exceptions.
		/// </summary>
		Task ExecuteAsync(object parameter);
	}
}
