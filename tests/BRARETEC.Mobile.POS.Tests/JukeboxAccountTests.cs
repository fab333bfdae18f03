/*
 * Runs the account, monitoring and report jobs end to end against an in-process jukebox
 * replacement, signed in as the manager. Each test starts a JukeboxOnMachine and a signed-in app,
 * acts either through the app or directly on the Machine inside Read, and waits until the grid or
 * the machine state reflects the change. Machine changes made by the test go through Read so that
 * they happen under the machine's lock while the app polls it. Money is formatted in the venue
 * culture and dates in the device culture, matching what the screens show.
 */
using System;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using BRARETEC.Mobile.POS.Views;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Range;
using JukeboxStandIn;
using Xunit;

namespace BRARETEC.Mobile.POS.Tests
{
    /// <summary>The account jobs, signed in as the manager against the jukebox replacement on 127.0.0.1.</summary>
    public class JukeboxAccountTests
    {
        /// <summary>
        /// Venue formats the money cells and Device formats the dates in the report headers; they
        /// are kept separate because the two cultures differ.
        /// </summary>
        static readonly CultureInfo Venue = new CultureInfo("es-MX"), Device = new CultureInfo("en-US");

        static string T(string key) => AppOnDevice.Text(key, "en");

        static string Money(decimal amount) => string.Format(Venue, "{0:C2}", amount);

        /// <summary>The date range the jukebox resolves, as the report header shows it.</summary>
        static string[] Shown(JukeboxOnMachine jukebox, ReportDateRange range)
        {
            DateRange r = jukebox.Read(m => m.Range(range));
            return new[] { r.DateFrom.ToString("d", Device), r.DateTo.ToString("d", Device) };
        }

        /// <summary>Opens a postpaid account on the place at the machine (as another cashier would).</summary>
        internal static AccountInfo OpenAt(Machine m, string alias) => m.NewCreditAccount(m.Accounts.Single(a => a.I.Alias == alias).I.Id, alias, "", "", 0);

        static void OpenTab(AppOnDevice app, string tab)
        {
            string title = T("MainMenuOptions" + tab);
            app.WaitFor(() => app.ShownTexts().Contains(title), "the tab " + tab);
            app.TapText(title);
        }

        /// <summary>
        /// The texts may fall in any cells and in any order, but they must all fall in the same
        /// row. An empty string matches a row that has an empty cell.
        /// </summary>
        static bool ShowsRow(AppOnDevice app, params string[] texts) => app.GridRows().Any(r => texts.All(r.Contains));

        /// <summary>Chooses the entry of the menu (or list) once it is shown.</summary>
        static void Choose(AppOnDevice app, string entry)
        {
            // The menu opens asynchronously, so the tap waits until the entry is shown.
            app.WaitFor(() => app.Rows().Any(r => r.Contains(entry)), entry);
            app.TapRow(entry);
        }

        static OpenDialog Dialog(AppOnDevice app, string key) =>
            app.WaitFor(() => UserDialogs.OpenDialogs.LastOrDefault(d => d.Title == T(key).Split('|')[0]), T(key));

        [Fact]
        public void Postpaid_OpenOnAPlace_Pay_PayAndClose_FreesThePlace()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                app.WaitFor(() => ShowsRow(app, "3", "SILLA", Money(0)), "the free place SILLA 3");
                app.TapGridRow("3");
                Dialog(app, "PospaidAccount_ConfirmOpen").Press(T("AlertCommand_Yes"));
                // The alias joins area, place and ordinal with '|'. The lambda yields null until
                // the machine holds exactly one open account on that place.
                AccountInfo open = app.WaitFor(() => jukebox.Read(m => m.Accounts.Select(a => a.I).SingleOrDefault(a => a.Alias == "BARRA|SILLA|3" && a.State == AccountState.Open)), "the account open at the jukebox");
                app.WaitFor(() => ShowsRow(app, "3", "SILLA", open.Code, Money(0)), "the account's code on the place");

                jukebox.Read(m => m.Play(open.Code, "4"));
                // The test expects this play to leave a balance of -10; paying must bring it back
                // to 0.
                app.WaitFor(() => ShowsRow(app, "3", "SILLA", open.Code, Money(-10)), "the consumption on the place");
                app.TapGridRow("3");
                Choose(app, T("PospaidAccount_Pay"));
                app.WaitFor(() => ShowsRow(app, "3", "SILLA", open.Code, Money(0)), "the paid balance");
                // The machine is also checked, not only the grid, because paying must reach the
                // jukebox.
                Assert.Equal(0m, jukebox.Read(m => m.Accounts.Single(a => a.I.Id == open.Id).I.Balance));

                jukebox.Read(m => m.Play(open.Code, "1"));
                app.WaitFor(() => ShowsRow(app, "3", "SILLA", open.Code, Money(-5)), "the next consumption");
                app.TapGridRow("3");
                Choose(app, T("PospaidAccount_PayAndClose"));
                // The freed place shows an empty code cell, and the old code must have left the
                // grid entirely.
                app.WaitFor(() => ShowsRow(app, "3", "SILLA", "", Money(0)) && !ShowsRow(app, open.Code), "the free place");
                Assert.Equal(AccountState.Closed, jukebox.Read(m => m.Accounts.Single(a => a.I.Id == open.Id).I.State));
                // Both payments, 10 from Pay and 5 from PayAndClose, are recorded as separate
                // sales in that order.
                Assert.Equal(new[] { 10m, 5m }, jukebox.Read(m => m.Sales.Where(x => x.AccountId == open.Id).Select(x => x.Amount).ToArray()));

                // The freed place opens again.
                app.TapGridRow("3");
                Dialog(app, "PospaidAccount_ConfirmOpen").Press(T("AlertCommand_Yes"));
                app.WaitFor(() => jukebox.Read(m => m.Accounts.Any(a => a.I.Alias == "BARRA|SILLA|3" && a.I.State == AccountState.Open)), "the place open again");
            }
        }

        [Fact]
        public void Prepaid_SellAtAPredefinedPrice_ThenDeposit_ShowsTheBalance()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                OpenTab(app, "PrepaidAccountsManagement");
                // The price cell uses "C" with the venue's default digits, which differs from
                // Money's fixed two decimals.
                string twenty = string.Format(Venue, "{0:C}", 20m);
                app.WaitFor(() => ShowsRow(app, twenty), "the predefined price");
                app.TapGridRow(twenty);
                // Selling creates the only prepaid account on the machine, with the price, 20, as
                // its balance.
                AccountInfo sold = app.WaitFor(() => jukebox.Read(m => m.Accounts.Select(a => a.I).SingleOrDefault(a => a.Type == AccountType.PrePay)), "the account sold at the jukebox");
                Assert.Equal(20m, sold.Balance);
                app.WaitFor(() => ShowsRow(app, sold.Code, Money(20)), "the sold account in the grid");

                app.TapGridRow(sold.Code);
                // The deposit menu lists amounts as prices; choosing 50 turns 20 into 70.
                Choose(app, string.Format(Venue, "{0:C}", 50m));
                app.WaitFor(() => ShowsRow(app, sold.Code, Money(70)), "the balance after the deposit");
                Assert.Equal(70m, jukebox.Read(m => m.Accounts.Single(a => a.I.Id == sold.Id).I.Balance));
            }
        }

        [Fact]
        public void Play_OnAnAccount_ShowsInItsBalanceAndConsumptionReport()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                AccountInfo open = jukebox.Read(m => OpenAt(m, "TERRAZA|MESA|2"));
                app.WaitFor(() => ShowsRow(app, "2", "MESA", open.Code, Money(0)), "the open account");
                // Customers play at the machine on the account's code.
                using (var http = new System.Net.Http.HttpClient())
                {
                    foreach (string title in new[] { "Ventana al mar", "Luna de papel" })
                    {
                        var body = new System.Net.Http.StringContent("{\"code\":\"" + open.Code + "\",\"title\":\"" + title + "\"}");
                        // Plays are posted to the jukebox's HTTP endpoint the way customers would
                        // send them, and any non-success status fails the test.
                        http.PostAsync("http://127.0.0.1:50236/play", body).Result.EnsureSuccessStatusCode();
                    }
                }
                // The two plays are expected to cost 10 and 5, giving -15.
                app.WaitFor(() => ShowsRow(app, "2", "MESA", open.Code, Money(-15)), "the balance after the plays");

                app.TapGridRow(open.Code);
                Choose(app, T("PospaidAccount_DetailsConsumption"));
                app.WaitForPage<DetailedPlayReportPage>();
                // Each play row holds the title, its artist and its price; the total shown on the
                // page is 15.
                app.WaitFor(() => ShowsRow(app, "Ventana al mar", "Ana Solís", Money(10)) && ShowsRow(app, "Luna de papel", "Los Faroles", Money(5)), "the plays");
                app.WaitFor(() => new[] { "TERRAZA", "2", Money(15) }.All(app.ShownTexts().Contains), "the place and the total");
                Assert.Equal(2, jukebox.Read(m => m.Plays.Count(p => p.AccountId == open.Id)));
            }
        }

        [Fact]
        public void AnAccountWithAProblem_ShowsOnTheMonitoringTab()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                OpenTab(app, "AccountsMonitoring");
                // Idle is required so the no-alerts text comes from a finished load and not from
                // the screen before loading.
                app.WaitFor(() => app.Idle() && app.ShownTexts().Contains(T("AccountsMonitoring_NoAlerts")), "no alerts yet, loaded");

                // At the machine: a customer plays on the account, then it stays unused and unpaid for over two hours.
                jukebox.Read(m =>
                {
                    AccountInfo open = OpenAt(m, "TERRAZA|MESA|5");
                    m.Play(open.Code, "5");
                    // Moving the clock 130 minutes ahead makes the account idle for 02:10, which
                    // the row must show; Sweep then lets the machine evaluate the account's
                    // problems.
                    m.ClockOffset += TimeSpan.FromMinutes(130);
                    m.Sweep();
                    return open;
                });
                // The area header counts one account, and the row carries the -10 balance, the
                // elapsed time and both the unpaid and unused labels.
                app.WaitFor(() => ShowsRow(app, "TERRAZA", "1 MESA") && ShowsRow(app, "5", "MESA", Money(-10), "02:10", T("UnPaid"), T("UnUsed")), "the account with its problems");
                Assert.False(ShowsRow(app, T("Overdraft")));
                Assert.DoesNotContain(T("AccountsMonitoring_NoAlerts"), app.ShownTexts());
            }
        }

        [Fact]
        public void SalesReports_ForADateRange_ShowTheRecordedSales()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                // Sales recorded at the jukebox: the manager's (this session), the cashier's, and one of the manager's 40 days ago.
                var (prepaid, postpaid) = jukebox.Read(m =>
                {
                    // The manager's open session is the app's own; the cashier signs in at the
                    // machine to record sales under a second user.
                    Session manager = m.Sessions.Single(x => x.UserName == "gerente" && x.EndedAt == null);
                    Session cashier = m.Find(m.LogIn("cajero", "cajero123", "").AuthenticationToken);
                    // This sale of 10 is dated 40 days back, and the clock is then reset. Since 40
                    // days always falls before the start of the current month, this sale is
                    // excluded from every range used below.
                    m.ClockOffset = TimeSpan.FromDays(-40);
                    m.NewTemporalDebitAccount(manager, "", 10);
                    m.ClockOffset = TimeSpan.Zero;
                    AccountInfo sold = m.NewTemporalDebitAccount(manager, "", 20);
                    m.DepositDebitAccount(manager, sold.Code, 50);
                    m.NewTemporalDebitAccount(cashier, "", 100);
                    // The report must still list a sale that has no area and no place.
                    m.Sales[^1].Area = m.Sales[^1].Place = null; // recorded with no place at all
                    AccountInfo table = OpenAt(m, "TERRAZA|MESA|1");
                    m.Play(table.Code, "4");
                    m.PayCreditAccount(manager, table.Id, false);
                    return (sold, table);
                });
                // The daily row is labelled day/month, taken from the device's clock.
                string today = DateTime.Now.ToString("dd/MM");
                OpenTab(app, "Reports");

                Choose(app, T("ReportsConsolidatedSalesByCashier"));
                Choose(app, T("ReportDateRangeToday"));
                app.WaitForPage<SalesReportByCashierPage>();
                // Today the manager sold 20 + 50 + 10 = 80 and the cashier sold 100, so the total
                // is 180.
                app.WaitFor(() => ShowsRow(app, "Laura Gerente", Money(80)) && ShowsRow(app, "Mario Cajero", Money(100)) && ShowsRow(app, today, Money(80))
                                  && app.ShownTexts().Contains(Money(180)), "the day's sales per cashier");
                // The header must show both ends of the range the jukebox resolved.
                Assert.Subset(app.ShownTexts().ToHashSet(), Shown(jukebox, ReportDateRange.Today).ToHashSet());
                app.Tap(T("Common_Back"));

                app.WaitForPage<ShellPage>();
                Choose(app, T("ReportsDetailedSalesByCashier"));
                Choose(app, T("ReportDateRangeCurrentWeek"));
                app.WaitForPage<DetailedSalesReportByCashierPage>();
                // The prepaid sale and its deposit are separate rows; the postpaid row shows the
                // area, the place with its ordinal, and the account type.
                app.WaitFor(() => ShowsRow(app, prepaid.Code, Money(20), T("AccountTypePrePay")) && ShowsRow(app, prepaid.Code, Money(50))
                                  && ShowsRow(app, postpaid.Code, "TERRAZA", "MESA 1", Money(10), T("AccountTypePosPay")) && app.ShownTexts().Contains(Money(180)), "each sale of the week");
                Assert.Equal(6, app.GridRows().Length); // two cashiers and their four sales
                Assert.Subset(app.ShownTexts().ToHashSet(), Shown(jukebox, ReportDateRange.CurrentWeek).ToHashSet());
                app.Tap(T("Common_Back"));

                app.WaitForPage<ShellPage>();
                Choose(app, T("ReportsSalesByCurrentCashier"));
                Choose(app, T("ReportDateRangeCurrentMonth"));
                app.WaitForPage<SalesReportByCurrentCashierPage>();
                // The current-cashier report covers only the manager: 80 for the month, with the
                // 40-day-old sale outside it.
                app.WaitFor(() => ShowsRow(app, "Laura Gerente", Money(80)) && app.ShownTexts().Contains(Money(80)), "the manager's sales of the month");
                Assert.False(ShowsRow(app, "Mario Cajero"));
                Assert.Subset(app.ShownTexts().ToHashSet(), Shown(jukebox, ReportDateRange.CurrentMonth).ToHashSet());
            }
        }
    }
}
