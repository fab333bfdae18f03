using System;
using Xamarin.Forms;
using Autofac;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Call Initialize with the built container before any Resolve call, because resolution goes
	/// through that container.
	/// </summary>
	public interface IViewLocator
	{
		/// <summary>
		/// The view locator keeps this container and resolves every later view and view model from
		/// it.
		/// </summary>
		void Initialize(IContainer container);

		/// <summary>
		/// Resolves View and ViewModel from view model type
		/// </summary>
		/// <param name="viewModelType">View model name in this case View.Name ViewModel</param>
		/// <param name="args">It will be invoked when viewModel OnInitialize method ran</param>
		VisualElement ResolveViewAndViewModel(Type viewModelType, object[] args = null);

		/// <summary>
		/// Resolves View and ViewModel from view identifier
		/// </summary>
		/// <param name="viewId">Identify View and ViewModel for instantiation</param>
		/// <param name="args">It will be invoked when viewModel OnInitialize method ran</param>
		VisualElement ResolveViewAndViewModel(string viewId, object[] args = null);
	}
}
