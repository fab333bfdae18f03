/*
 * Navigates between pages chosen by view model type, pushed normally or modally with arguments for
 * the view model, and pops pages back off the stack.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Infrastructure;
using System;

namespace BRARETEC.Mobile.POS.Services.Contracts
{
	/// <summary>
	/// Implement navigations services
	/// </summary>
	public interface INavigationService
	{
		Task NavigateTo<T>(params object[] args) where T: IViewModel;
		Task NavigateModalTo<T>(params object[] args) where T: IViewModel;
		Task NavigateTo(Type viewModel, object args = null);
		Task NavigateModalTo(Type viewModel, object args = null);

		Task<Page> PopModalAsync();
		Task<Page> PopAsync();
		Task PopToRootAsync();
	}
}
