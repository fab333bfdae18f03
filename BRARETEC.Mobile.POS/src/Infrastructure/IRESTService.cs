using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Common core used in all REST service proxies
	/// </summary>
	public interface IRESTService
	{
		/// <summary>
		/// Makes a REST call
		/// </summary>
		/// <param name="action">A REST action</param>
		/// <param name="parameters">REST parameters</param>
		/// <typeparam name="T">Return object type</typeparam>
		Task<T> Call<T>([CallerMemberName] string action = null, object parameters = null) where T: new();

		/// <summary>
		/// Makes a REST post call without result
		/// </summary>
		/// <param name="action">A REST action</param>
		/// <param name="parameters">REST parameters</param>
		Task CallPost(string action, object parameters = null);
	}
}
