using Autofac;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Startup
{
    /// <summary>
    /// Defines members to startup the application
    /// </summary>
	public interface IStartupManager
	{
        /// <summary>
        /// Creates the dependency container.
        /// </summary>
        void BeginInitialization();

        /// <summary>
        /// Finishes startup with the navigation object of the root page, after BeginInitialization
        /// has built the container.
        /// </summary>
        void EndInitialization(INavigation navigation);

		/// <summary>
		/// Switches registrations between real and mock implementations.
		/// </summary>
		void UpdateDependencies(TypeDependencies typeDependencies);

		/// <summary>
		/// Available only after BeginInitialization has run.
		/// </summary>
		IContainer Container { get; }
	}

	/// <summary>
	/// Specify dependencies to be updated
	/// </summary>
	public enum TypeDependencies
	{
		Real, 
		Mock
	}
}
