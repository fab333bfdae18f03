/*
 * Drives the app from sign-in on the demo account and checks each main tab against the app's own
 * mock services. The expected grids are built from the mock data, formatted the way the view
 * holders format it, and then compared with the rows read off the screen. SignedIn and SignIn wait
 * for the log-in page and then the shell, and can open a tab by its menu label. WaitForGrid waits
 * for enough rows to appear before any test compares them. The remote-control test edits the app's
 * stored preferences and restarts the app, so that StopAll reaches a listener the test owns.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using BRARETEC.Mobile.POS.Services;
using BRARETEC.Mobile.POS.Views;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Range;
using Xamarin.Forms;
using Xunit;

namespace BRARETEC.Mobile.POS.Tests
{
    /// <summary>
    /// The account, monitoring, report and remote-control jobs on the demo account, each run from
    /// the start of the app through MainActivity. What the grids show is read from the TextViews the
    /// view holders filled; the expected values come from the app's mock services.
    /// </summary>
    public class DemoScreenTests
    {
        /// <summary>
        /// A single mock instance is shared by every test, so the expected data comes from the same
        /// object in each one.
        /// </summary>
        private static readonly AccountServiceMock Mock = new AccountServiceMock();
        /// <summary>
        /// The culture the mock configuration reports. Money and predefined prices are formatted
        /// with it, so the expected strings match the app's formatting.
        /// </summary>
        private static readonly CultureInfo DataCulture = new CultureInfo((string)new ConfigurationServiceMock().GetCurrentCulture(null).Result);

        [Fact]
        public void PostpaidTab_ShowsTheDemoAreasAndPlaces_WithTheirCodesAndBalances()
        {
            // Each area becomes one header row, holding the upper-cased area name and "count
            // PLURAL", followed by one row per account. For example, an area with two accounts
            // yields three rows and five cells per account row.
            string[][] expected = Mock.GetVenueAreas(null).Result.SelectMany(area =>
                new[] { new[] { area.AreaName.ToUpper(), area.Accounts.Count + " " + area.PluralPlaceName.ToUpper() } }
                .Concat(area.Accounts.Select(a => new[] { a.Ordinal.ToString(), a.Place.ToUpper(), a.Code, En("Balance"), Money(a.Balance) }))).ToArray();

            using (AppOnDevice app = SignedIn())
            {
                // WaitForGrid returns once at least this many rows show, and Equal then requires
                // the exact rows, in order and with no extras.
                Assert.Equal(expected, WaitForGrid(app, expected.Length));
                // The grid's padding is in device-independent units: scaled by the density on the device.
                var (padding, pixels) = app.Ui(() => app.Shown<Controls.GridViewExt.GridViewExt>()
                    .Select(g => (g.ContentPadding.Left, ((Droid.Controls.GridViewExt.GridViewRenderer)Xamarin.Forms.Platform.Android.Platform.GetRenderer(g)).Control.PaddingLeft)).First());
                // The cast truncates, so padding 8 at density 2.625 gives 21 pixels rather than
                // 21.0 rounded.
                Assert.Equal((int)(padding * Android.Content.Res.Resources.System.DisplayMetrics.Density), pixels);
            }
        }

        [Fact]
        public void PrepaidTab_ShowsThePredefinedPricesAndTheOpenDemoPrepaidAccounts()
        {
            // The prices use "C" with the culture's default digits, not Money's "C2", because that
            // is how the price rows are checked here.
            var prices = new ConfigurationServiceMock().GetPredefinedPrices(null).Result.Select(p => new[] { string.Format(DataCulture, "{0:C}", p.Money) });
            var accounts = Mock.QueryAccounts(null, AccountState.Open, true, AccountType.PrePay).Result;

            using (AppOnDevice app = SignedIn("PrepaidAccountsManagement"))
            {
                // The prices come first in the grid and the open prepaid accounts follow them, so
                // the rows are split at the price count.
                string[][] shown = WaitForGrid(app, prices.Count() + accounts.Count);
                Assert.Equal(prices, shown.Take(prices.Count()));
                // Each row is joined with '|' and both sides are sorted, so the account rows match
                // regardless of their order in the grid.
                Assert.Equal(accounts.Select(a => string.Join("|", a.Code, En("Balance"), Money(a.Balance))).OrderBy(r => r),
                    shown.Skip(prices.Count()).Select(r => string.Join("|", r)).OrderBy(r => r));
                // The header text is the resource format filled with the account count.
                Assert.Contains(string.Format(En("PrepaidAccount_Accounts"), accounts.Count), app.ShownTexts());
            }
        }

        [Fact]
        public void ViewAndHideCode_FromThePlaceMenuAndThePrepaidButton_ChangesWhatTheRowShows()
        {
            AccountInfo place = Mock.GetVenueAreas(null).Result[0].Accounts.First(a => a.State == AccountState.Open);
            string[] withCode = { place.Ordinal.ToString(), place.Place.ToUpper(), place.Code, En("Balance"), Money(place.Balance) };
            // The same row minus the code cell; the place menu toggles between the two forms.
            string[] withoutCode = withCode.Where(t => t != place.Code).ToArray();

            using (AppOnDevice app = SignedIn())
            {
                WaitForGrid(app, 2);
                // The first pass hides the code and the second shows it again, so each pass starts
                // from the state the previous one left.
                foreach (var (option, before, after) in new[] { ("PospaidAccount_HideCode", withCode, withoutCode), ("PospaidAccount_ViewCode", withoutCode, withCode) })
                {
                    app.TapGridRow(place.Ordinal.ToString());
                    app.WaitFor(() => app.Rows().Any(r => r.Contains(En(option))), option);
                    app.TapRow(En(option));
                    // The new row must appear and the old one must be gone, so the row is replaced
                    // and not duplicated.
                    app.WaitFor(() => app.GridRows().Any(r => r.SequenceEqual(after)), "the row after " + option);
                    Assert.DoesNotContain(app.GridRows(), r => r.SequenceEqual(before));
                }

                app.TapText(En("MainMenuOptionsPrepaidAccountsManagement"));
                AccountInfo prepaid = Mock.QueryAccounts(null, AccountState.Open, true, AccountType.PrePay).Result[0];
                // The prepaid grid shows code, balance label and amount, with no ordinal or place.
                app.WaitFor(() => app.GridRows().Any(r => r.SequenceEqual(new[] { prepaid.Code, En("Balance"), Money(prepaid.Balance) })), "the prepaid code");
                app.Tap(En("PrepaidAccount_ShowCodes"));
                // After the toggle, the row holds only the balance label and amount.
                app.WaitFor(() => app.GridRows().Any(r => r.SequenceEqual(new[] { En("Balance"), Money(prepaid.Balance) })), "the prepaid row without its code");
                Assert.DoesNotContain(app.GridRows(), r => r.Contains(prepaid.Code));
            }
        }

        [Fact]
        public void MonitoringTab_ShowsTheDemoAccountsWithProblems()
        {
            // The demo accounts carry no problem flag, so no badge shows beside place and balance.
            string[][] expected = Mock.GetAccountsWithProblems(null).Result.SelectMany(area =>
                new[] { new[] { area.AreaName.ToUpper(), area.Accounts.Count + " " + area.PluralPlaceName.ToUpper() } }
                .Concat(area.Accounts.Select(a => new[] { a.Ordinal.ToString(), a.Place.ToUpper(), En("Balance"), Money(a.Balance) }))).ToArray();

            using (AppOnDevice app = SignedIn("AccountsMonitoring"))
            {
                Assert.Equal(expected, WaitForGrid(app, expected.Length));
                // The no-alerts text would mean the list loaded empty, so its absence confirms
                // that the demo alerts were used.
                Assert.DoesNotContain(En("AccountsMonitoring_NoAlerts"), app.ShownTexts());
            }
        }

        [Fact]
        public void ReportsTab_OffersTheReportsAndDateRanges_AndAReportPageOpensAndGoesBack()
        {
            string[] reports = { "ConsolidatedSalesByCashier", "DetailedSalesByCashier", "SalesByCurrentCashier" };
            using (AppOnDevice app = SignedIn("Reports"))
            {
                // Each report needs a single row holding both its title and its description text.
                app.WaitFor(() => reports.All(r => app.Rows().Any(row => row.Contains(En("Reports" + r)) && row.Contains(En("Reports" + r + "Description")))), "the reports");

                app.TapRow(En("ReportsDetailedSalesByCashier"));
                // Every member of ReportDateRange must have a menu entry under the key
                // "ReportDateRange" plus its name.
                string[] ranges = Enum.GetNames(typeof(ReportDateRange)).Select(r => En("ReportDateRange" + r)).ToArray();
                app.WaitFor(() => ranges.All(r => app.Rows().Any(row => row.Contains(r))), "the date ranges");
                app.TapRow(En("ReportDateRangeLastWeek"));

                app.WaitForPage<DetailedSalesReportByCashierPage>();
                app.WaitFor(() => app.ShownTexts().Contains(En("ReportsDetailedSalesByCashier")), "the report title");
                Assert.Empty(app.GridRows()); // the demo report has no sales
                app.Tap(En("Common_Back"));
                app.WaitForPage<ShellPage>();
                // Back must land on the report list with the date-range menu closed; the absence
                // of the first range entry shows that it closed.
                app.WaitFor(() => app.Rows().Any(row => row.Contains(En("ReportsSalesByCurrentCashier"))) && !app.Rows().Any(row => row.Contains(ranges[0])), "the reports, range menu closed");
            }
        }

        [Fact]
        public void ConsumptionDetails_OfAPlace_OpenThePlayReportPage()
        {
            AccountInfo place = Mock.GetVenueAreas(null).Result[0].Accounts.First(a => a.State == AccountState.Open);
            // The number of plays the mock reports for the place; the page must show this count
            // and the same number of grid rows.
            int plays = new ReportServiceMock().QueryPlaysByAccount(null, place.Id).Result.Count;
            using (AppOnDevice app = SignedIn())
            {
                WaitForGrid(app, 2);
                app.TapGridRow(place.Ordinal.ToString());
                app.WaitFor(() => app.Rows().Any(r => r.Contains(En("PospaidAccount_DetailsConsumption"))), "the place menu");
                app.TapRow(En("PospaidAccount_DetailsConsumption"));

                app.WaitForPage<DetailedPlayReportPage>();
                // The page shows the area, the ordinal and the play count as separate texts.
                app.WaitFor(() => new[] { place.Area, place.Ordinal.ToString(), plays.ToString() }.All(app.ShownTexts().Contains), "the place's report");
                Assert.Equal(plays, app.GridRows().Length);
                app.PressBack();
                app.WaitForPage<ShellPage>();
            }
        }

        [Fact]
        public void RemoteControlTab_ShowsItsButtons_EachRunningItsCommand_StopAllCallingTheDemoDevice()
        {
            string[] actions = { "VolumeUp", "VolumeDown", "Mute", "Play", "Pause", "Stop", "StopAll", "SetCredits", "OpenControlPanel" };
            // The listener binds a loopback address of its own on the services port, and is
            // created before the app so it is ready when the app starts.
            using (var demoDevice = new TcpListener(IPAddress.Parse("127.0.0.3"), Configuration.ServicesConfiguration.Port))
            using (var app = new AppOnDevice())
            {
                // The demo device gets a loopback address of its own: no jukebox replacement answers there in its place.
                string preferences = Directory.GetFiles(app.DataDirectory, "*_preferences.xml", SearchOption.AllDirectories).Single();
                XDocument map = XDocument.Load(preferences);
                map.Root.Elements().Single(e => (string)e.Attribute("name") == "BRARETEC.POS.DemoDeviceAddress").Value = "127.0.0.3";
                map.Save(preferences);
                // Restart makes the app start again and read the edited address.
                app.Restart();
                // Listening starts before any button is tapped, so the StopAll connection waits in
                // the backlog until it is accepted below.
                demoDevice.Start();
                SignIn(app, "RemoteControl");
                app.WaitFor(() => actions.All(a => app.ShownTexts().Contains(En("RemoteControl_" + a))), "the buttons");
                foreach (string action in actions)
                {
                    Button button = app.Ui(() => app.Shown<Button>().Single(b => b.Text == En("RemoteControl_" + action)));
                    // Each button must be bound to the command its binding context exposes under
                    // the property named after the action plus "Command".
                    Assert.Same(button.BindingContext.GetType().GetProperty(action + "Command").GetValue(button.BindingContext), button.Command);
                    app.Tap(button.Text);
                }
                // The other actions answer from the mock; StopAll calls the demo device.
                var call = demoDevice.AcceptTcpClientAsync();
                // The connection is accepted only after all the buttons have been tapped; ten
                // seconds is the time allowed for it to arrive.
                Assert.True(call.Wait(TimeSpan.FromSeconds(10)), "StopAll did not reach the demo device");
                call.Result.Dispose();
                // None of the commands, OpenControlPanel included, may leave a page pushed over
                // the shell.
                Assert.IsType<ShellPage>(app.TopPage);
            }
        }

        /// <summary>
        /// This overload starts a fresh app and hands it on to SignIn.
        /// </summary>
        private static AppOnDevice SignedIn(string tab = null) => SignIn(new AppOnDevice(), tab);

        /// <summary>
        /// The tab name is turned into the menu label key "MainMenuOptions" plus the name; with a
        /// null name the first tab stays open.
        /// </summary>
        private static AppOnDevice SignIn(AppOnDevice app, string tab)
        {
            app.WaitForPage<LogInPage>();
            app.SignIn("DEMO", "ATR");
            app.WaitForPage<ShellPage>();
            if (tab != null)
            {
                app.WaitFor(() => app.ShownTexts().Contains(En("MainMenuOptions" + tab)), "the tab");
                app.TapText(En("MainMenuOptions" + tab));
            }
            return app;
        }

        /// <summary>
        /// The lambda yields null until at least the requested number of rows show, and then
        /// returns every row shown, which may be more than requested.
        /// </summary>
        private static string[][] WaitForGrid(AppOnDevice app, int rows) => app.WaitFor(() => app.GridRows() is var shown && shown.Length >= rows ? shown : null, rows + " grid rows");

        /// <summary>
        /// Turns a resource key into its English text, which is how the labels are matched on
        /// screen.
        /// </summary>
        private static string En(string key) => AppOnDevice.Text(key, "en");

        /// <summary>
        /// Always uses two decimals in the data culture, matching the balance cells.
        /// </summary>
        private static string Money(decimal value) => string.Format(DataCulture, "{0:C2}", value);
    }
}
