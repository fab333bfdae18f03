using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Base class to all pages. It's responsible to take care of setup defaul navigation bar hidden.
    /// </summary>
    public class PageBase : ContentPage
    {
        public PageBase()
        {
            // Top padding of 20 on iOS only, keeping content below the status bar. Android and
            // Windows Phone get 0.
            Padding = new Thickness(0, Device.OnPlatform(20, 0, 0), 0,0);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Hidden on every appearance, so the bar stays hidden when returning to this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // With a ViewModelBase as binding context, its result alone decides the back press,
            // and true cancels the default navigation.
            var viewModel = BindingContext as ViewModelBase;
            if (viewModel != null)
            {
                return viewModel.OnBackButtonPressed();
            }

            return base.OnBackButtonPressed();
        }
    }
}
