/*
 * A content view whose public HandleAppearing and HandleDisappearing calls forward to overridable
 * hooks, so a host can signal visibility.
 */
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls
{
    public class DynamicContentView : ContentView
    {
        public void HandleAppearing()
        {
            OnAppearing();
        }

        public void HandleDisappearing()
        {
            OnDisappearing();
        }

        protected virtual void OnAppearing()
		{
		}

		protected virtual void OnDisappearing()
		{
		}
	}
}
