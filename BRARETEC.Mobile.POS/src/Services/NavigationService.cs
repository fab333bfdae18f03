/*
 * Wraps Xamarin.Forms navigation: each push asks PageLocator to resolve a page with its view
 * model, casts the result to Page and pushes it on Navigation, while the pops pass straight
 * through. Both properties must be set before any call.
 */
using System;
using System.Threading.Tasks;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Services.Contracts;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Services
{
	public class NavigationService : INavigationService
	{
	    public Xamarin.Forms.INavigation Navigation { get; set; }

	    public IViewLocator PageLocator { get; set; }

        public Task NavigateTo<T>(params object[] args) where T : IViewModel
        {
            // The params array goes on as one object, so NavigateTo<T>(a, b) hands the locator new
            // object[] { new object[] { a, b } }.
            return NavigateTo(typeof (T), args);
        }

        public Task NavigateModalTo<T>(params object[] args) where T : IViewModel
        {
            return NavigateModalTo(typeof (T), args);
        }

        public Task NavigateTo(Type viewModel, object args = null)
        {
            // The cast throws InvalidCastException if the locator returns something that is not a
            // Page.
            Page page = (Page) PageLocator.ResolveViewAndViewModel(viewModel, new[] { args });

            return Navigation.PushAsync(page);
        }

        public Task NavigateModalTo(Type viewModel, object args = null)
        {
            Page page = (Page) PageLocator.ResolveViewAndViewModel(viewModel, new[] { args });

            return Navigation.PushModalAsync(page);
        }

        public Task<Page> PopModalAsync()
        {
            return Navigation.PopModalAsync(true);
        }

        public Task<Page> PopAsync()
        {
            return Navigation.PopAsync();
        }

        public async Task PopToRootAsync()
        {
            await Navigation.PopToRootAsync();
        }

	    public async Task ReloadPage()
	    {
            // Pops the current page and shows the one beneath it; nothing is rebuilt.
            await Navigation.PopAsync();
	    } 		
	}
}
