/*
 * Fills the log-in page's placeholders, labels and buttons from the Strings resources. It does
 * this once when the page is built and again each time the language menu closes, so the page shows
 * the language chosen there. The version label is bound to AppVersionName of the binding context,
 * and its format string comes from the same resources, so the format also follows the chosen
 * language.
 */
using System;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogInPage : PageBase
    {
        public LogInPage()
        {
            InitializeComponent();
            ApplyTexts();
        }

        /// <summary>
        /// SetIdiomCommand sets Strings.Culture, and the menu closes after it, so the texts are
        /// read again in the chosen language.
        /// </summary>
        private void OnLanguageMenuClosed(object sender, EventArgs e)
        {
            ApplyTexts();
        }

        private void ApplyTexts()
        {
            UserNameEntry.Placeholder = Strings.LogIn_UserName;
            PasswordEntry.Placeholder = Strings.LogIn_Password;
            LogInButton.Text = Strings.LogIn_LogIn;
            FailedLabel.Text = Strings.LogIn_Failed;
            NotFoundMachinesLabel.Text = Strings.LogIn_NotFoundMachines;
            ConnectFailedLabel.Text = Strings.LogIn_ConnectFailed;
            UnAuthenticatedDevicesLabel.Text = Strings.LogIn_UnAuthenticatedDevices;
            FailedRetryButton.Text = NotFoundRetryButton.Text = ConnectRetryButton.Text = Strings.LogIn_Retry;
            ContinueButton.Text = Strings.LogIn_Continue;
            LanguageLabel.Text = LanguageMenu.Title = Strings.LogIn_Language;
            // SetBinding replaces the binding that the previous call made, so the format string
            // read on this call is the one that takes effect.
            VersionLabel.SetBinding(Label.TextProperty, new Binding("AppVersionName", stringFormat: Strings.LogIn_Version));
        }
    }
}
