namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Implements inversion of control
	/// </summary>
	public interface IViewModel
	{
		/// <summary>
		/// This method is invoked after Page or DataTemplate instance is resolved and before OnActivate()
		/// </summary>
		/// <param name="args">Route args.</param>
		void OnInitialize(params object[] args);

		/// <summary>
		/// Invoked when the view is disappears
		/// </summary>
		void OnUnLoaded();

		/// <summary>
		/// Invoked before OnAppearing method of content page is invoked when it has been added as a dialog
		/// </summary>
		void OnActivate();

		/// <summary>
		/// Invoked after the dialog has been closed
		/// </summary>
		void OnDeactivate();
	}
}
