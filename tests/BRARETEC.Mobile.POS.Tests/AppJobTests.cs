using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Acr.UserDialogs;
using BRARETEC.Mobile.POS.Views;
using Xunit;

namespace BRARETEC.Mobile.POS.Tests
{
    /// <summary>
    /// The jobs of the LogIn screen and the shell, each run from the start of the app through
    /// MainActivity, as a user does them.
    /// </summary>
    public class AppJobTests
    {
        [Fact]
        public void LogIn_ShowsVersionAndBuildDate_AndTheLastUserNameAfterARestart()
        {
            using (var app = new AppOnDevice())
            {
                app.WaitForPage<LogInPage>();
                // The LogIn_Version resource is a format string; with "1.0" filled in, it must
                // equal the text of a shown label or button exactly.
                string version = string.Format(AppOnDevice.Text("LogIn_Version", "en"), "1.0");
                DateTime built;
                using (ZipArchive package = ZipFile.OpenRead(Path.Combine(AppContext.BaseDirectory, "base.apk")))
                {
                    // The build date is the last write time of classes.dex inside the base.apk
                    // beside the test binaries, compared as an en-US short date (month/day/year).
                    built = package.GetEntry("classes.dex").LastWriteTime.UtcDateTime;
                }
                app.WaitFor(() => app.ShownTexts().Contains(version) && app.ShownTexts().Contains(built.ToString("d", new System.Globalization.CultureInfo("en-US"))), "version and build date");
                // Fresh storage has no saved user name, so the first shown entry must be empty; a
                // null Text counts as empty.
                Assert.Equal("", app.Ui(() => app.Shown<Xamarin.Forms.Entry>().First().Text ?? ""));

                app.SignIn("DEMO", "ATR");
                app.WaitForPage<ShellPage>();
                // Only the storage survives the restart, so the name shown afterwards must have
                // been saved by this sign-in.
                app.Restart();

                app.WaitForPage<LogInPage>();
                app.WaitFor(() => app.Shown<Xamarin.Forms.Entry>().First().Text == "DEMO", "the last user name");
            }
        }

        [Fact]
        public void Language_SpanishAndBack_IsShownAndRememberedAfterARestart()
        {
            using (var app = new AppOnDevice())
            {
                app.WaitForPage<LogInPage>();
                // Tap needs exactly one enabled, shown button with this text; TapRow then taps the
                // row of a shown list that shows Español, and fails if there is none.
                app.Tap("English");
                app.TapRow("Español");
                app.WaitFor(() => app.ShownTexts().Contains(AppOnDevice.Text("LogIn_LogIn", "es")), "the LogIn screen in Spanish");

                app.Restart();
                app.WaitForPage<LogInPage>();
                // After the restart the chosen language is checked as the lowercase "español", not
                // as the row text "Español".
                app.WaitFor(() => app.ShownTexts().Contains("español"), "Spanish after a restart");
                // With culture "es" the user name and password fields are found by their Spanish
                // placeholders and the button by its Spanish text.
                app.SignIn("DEMO", "ATR", "es");
                app.WaitForPage<ShellPage>();
                app.WaitFor(() => app.ShownTexts().Contains(AppOnDevice.Text("MainMenuOptionsMachines", "es")), "the shell in Spanish");

                app.Restart();
                app.WaitForPage<LogInPage>();
                app.Tap("español");
                app.TapRow("English");
                app.WaitFor(() => app.ShownTexts().Contains(AppOnDevice.Text("LogIn_LogIn", "en")), "the LogIn screen in English");
                app.Restart();
                app.WaitFor(() => app.ShownTexts().Contains("English") && app.ShownTexts().Contains(AppOnDevice.Text("LogIn_LogIn", "en")), "English after a restart");
            }
        }

        [Fact]
        public void DemoSignIn_ShowsTheTabsOfTheMockRights_AndTheDemoJukeboxInMachines()
        {
            using (var app = new AppOnDevice())
            {
                app.WaitForPage<LogInPage>();
                app.SignIn("demo", "atr");
                app.WaitForPage<ShellPage>();
                // The mock user has every right and the mock machine is in Mixed mode.
                string[] tabs = { "AccountsManagement", "PrepaidAccountsManagement", "AccountsMonitoring", "Reports", "RemoteControl", "Machines" };
                // Each tab title is the MainMenuOptions resource with that name appended, and all
                // six must be shown at the same time.
                app.WaitFor(() => tabs.All(tab => app.ShownTexts().Contains(AppOnDevice.Text("MainMenuOptions" + tab, "en"))), "every tab");

                app.TapText(AppOnDevice.Text("MainMenuOptionsMachines", "en"));
                // Rows gives the texts of each cell of the shown lists; one cell must contain
                // Jukebox-Test.
                app.WaitFor(() => app.Rows().Any(row => row.Contains("Jukebox-Test")), "the demo jukebox");
            }
        }

        [Fact]
        public void SignIn_WithAnEmptyOrWrongDemoPassword_StaysOnLogInWithItsMessage()
        {
            using (var app = new AppOnDevice())
            {
                app.WaitForPage<LogInPage>();
                // Real discovery: nothing answers on 127.0.0.1, or a machine refuses the user.
                string[] messages = { AppOnDevice.Text("LogIn_NotFoundMachines", "en"), AppOnDevice.Text("LogIn_Failed", "en") };
                // Both attempts run on the same LogIn page, and either of the two messages ends
                // the wait.
                foreach (string password in new[] { "", "wrong" })
                {
                    app.SignIn("DEMO", password);
                    app.WaitFor(() => app.ShownTexts().Intersect(messages).Any(), "the failure message");
                    Assert.IsType<LogInPage>(app.TopPage);
                }
            }
        }

        [Fact]
        public void ShellBack_AsksBeforeClosingTheSession_AndYesReturnsToLogIn()
        {
            using (var app = new AppOnDevice())
            {
                app.WaitForPage<LogInPage>();
                app.SignIn("DEMO", "ATR");
                app.WaitForPage<ShellPage>();

                app.PressBack();
                // The resource holds parts separated by '|' and the dialog message is the second
                // part, so "a|b" gives "b".
                string question = AppOnDevice.Text("Shell_ConfirmCloseSession", "en").Split('|')[1];
                // A null result keeps WaitFor polling; once found, the newest open dialog with
                // that message is returned.
                OpenDialog dialog = app.WaitFor(() => UserDialogs.OpenDialogs.LastOrDefault(d => d.Message == question), "the question");
                Assert.IsType<ShellPage>(app.TopPage);

                dialog.Press(AppOnDevice.Text("AlertCommand_Yes", "en"));
                app.WaitForPage<LogInPage>();
            }
        }
    }
}
