/*
 * Drives the app end to end against jukebox machines served on loopback addresses. It checks
 * sign-in, which tabs each user's rights give, remote control, messages and mode changes raised at
 * a machine, switching and losing machines, and how long notification connections live. Each test
 * pairs JukeboxOnMachine objects, whose Read lambda inspects or changes machine state, with an
 * AppOnDevice. It then alternates UI actions with WaitFor polls on shown texts or on machine
 * state. The helpers T, ShowsTabs and ActiveMachine turn resource keys into the English texts the
 * UI shows, so the checks follow the resources rather than literal strings.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Acr.UserDialogs;
using Android.StandIn;
using Android.Views;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Notifications;
using BRARETEC.Mobile.POS.Services.Contracts;
using BRARETEC.Mobile.POS.Views;
using BRARETEC.SharedCashier.PortableTypes;
using Xunit;

namespace BRARETEC.Mobile.POS.Tests
{
    /// <summary>
    /// The session jobs, signed in for real against the jukebox replacement on 127.0.0.1 (and 127.0.0.2):
    /// sign in, remote control, system message banner, switching machines, sign out, lost machine.
    /// </summary>
    public class JukeboxSessionTests
    {
        /// <summary>
        /// Every lookup uses the English resources, so each expected text is what the UI shows in
        /// that language.
        /// </summary>
        static string T(string key) => AppOnDevice.Text(key, "en");

        /// <summary>
        /// True only when every named tab's caption is shown. Each name is appended to the
        /// MainMenuOptions prefix, so "Machines" looks up MainMenuOptionsMachines. With no names it
        /// returns true.
        /// </summary>
        static bool ShowsTabs(AppOnDevice app, params string[] tabs) =>
            tabs.All(t => app.ShownTexts().Contains(T("MainMenuOptions" + t)));

        /// <summary>The name and description shown beside "Active machine:" on the Machines tab.</summary>
        static string ActiveMachine(AppOnDevice app) => app.Ui(() =>
            string.Join(" ", ((Xamarin.Forms.StackLayout)app.Shown<Xamarin.Forms.Label>().First(l => l.Text == T("Machines_ActiveMachine")).Parent)
                .Children.OfType<Xamarin.Forms.Label>().Skip(1).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t))));

        /// <summary>
        /// Sign-in runs four ways: first with no machine running, then against one machine with a
        /// bad password, then as cajero, and after a restart as gerente. The machine's session list
        /// must end with both users in that order.
        /// </summary>
        [Fact]
        public void SignIn_NoMachineIsNotFound_AWrongPasswordFails_ManagerAndCashierGetTheTabsOfTheirRights()
        {
            using (var app = new AppOnDevice())
            {
                app.WaitForPage<LogInPage>();
                app.SignIn("gerente", "gerente123");
                // No JukeboxOnMachine exists yet, so discovery finds nothing and the LogIn page
                // says so.
                app.WaitFor(() => app.ShownTexts().Contains(T("LogIn_NotFoundMachines")), "no machines found");

                using (var jukebox = new JukeboxOnMachine())
                {
                    app.SignIn("gerente", "wrong");
                    app.WaitFor(() => app.ShownTexts().Contains(T("LogIn_Failed")), "the sign-in failure");
                    // A failed sign-in keeps LogIn on top instead of moving to the shell.
                    Assert.IsType<LogInPage>(app.TopPage);

                    app.SignIn("cajero", "cajero123");
                    app.WaitForPage<ShellPage>();
                    // Rows in the places grid show the shell has loaded data from the machine
                    // before its tabs are checked.
                    app.WaitFor(() => app.GridRows().Length > 0, "the places");
                    app.WaitFor(() => ShowsTabs(app, "AccountsManagement", "PrepaidAccountsManagement", "AccountsMonitoring", "Reports", "Machines"), "the cashier's tabs");
                    // cajero's rights leave out the remote control tab that gerente gets below.
                    Assert.False(ShowsTabs(app, "RemoteControl"));

                    // The second user signs in through a fresh start of the app, not through a
                    // sign-out.
                    app.Restart();
                    app.WaitForPage<LogInPage>();
                    app.SignIn("gerente", "gerente123");
                    app.WaitForPage<ShellPage>();
                    app.WaitFor(() => ShowsTabs(app, "AccountsManagement", "PrepaidAccountsManagement", "AccountsMonitoring", "Reports", "RemoteControl", "Machines"), "the manager's tabs");
                    // Each sign-in opened a session on the machine, kept in order, so cajero's
                    // session comes first.
                    Assert.Equal(new[] { "cajero", "gerente" }, jukebox.Read(m => m.Sessions.Select(s => s.UserName).ToArray()));
                }
            }
        }

        /// <summary>
        /// The on-screen button and the hardware volume key must both reach the machine as control
        /// commands.
        /// </summary>
        [Fact]
        public void RemoteControl_TheVolumeButtonAndTheDeviceVolumeKeyChangeTheJukeboxVolume()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                // The starting volume is read from the machine so the later waits check relative
                // changes. A start of 50 must reach 55 after the button and return to 50 after the
                // key.
                int volume = jukebox.Read(m => m.Volume);
                app.WaitFor(() => ShowsTabs(app, "RemoteControl"), "the remote control tab");
                app.TapText(T("MainMenuOptionsRemoteControl"));
                app.WaitFor(() => app.ShownTexts().Contains(T("RemoteControl_VolumeUp")), "the remote control");
                // A second tap while the first call runs finds the button disabled.
                app.Ui(() => { var up = app.Shown<Xamarin.Forms.Button>().Single(b => b.Text == T("RemoteControl_VolumeUp")); up.SendClicked(); up.SendClicked(); });
                // The volume must rise by 5, once, even though the button was clicked twice.
                app.WaitFor(() => jukebox.Read(m => m.Volume) == volume + 5, "the volume raised by the button");

                // A volume-down key event is dispatched to the current activity on the UI thread,
                // as a device key press would be.
                app.Ui(() => DeviceHost.CurrentActivity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.VolumeDown)));
                app.WaitFor(() => jukebox.Read(m => m.Volume) == volume, "the volume lowered by the key");
                // The log holds exactly one VolumeUp, so the double click sent a single command
                // and the key sent the other.
                Assert.Equal(new[] { "VolumeUp", "VolumeDown" }, jukebox.Read(m => m.ControlLog.Select(c => c.Action).ToArray()));
            }
        }

        [Fact]
        public void SystemMessage_RaisedAtTheMachine_ShowsItsBanner()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            using (var http = new HttpClient())
            {
                // The shell's tabs are awaited first, so the message is raised only once the shell
                // is up.
                app.WaitFor(() => ShowsTabs(app, "Machines"), "the shell's tabs");
                const string message = "Bienvenidos a la noche de karaoke";
                // The body is built as raw JSON with the message text embedded as a string value.
                var body = new StringContent("{\"type\":\"WelcomeMessage\",\"category\":\"LifeAlert\",\"message\":\"" + message + "\"}", System.Text.Encoding.UTF8, "application/json");
                // .Result blocks this synchronous test until the machine has answered the post.
                Assert.True(http.PostAsync("http://127.0.0.1:50236/message", body).Result.IsSuccessStatusCode);
                // The banner counts as shown when the message's own text appears among the shown
                // texts.
                app.WaitFor(() => app.ShownTexts().Contains(message), "the banner");
            }
        }

        /// <summary>Restarts the app discovering on the loopback broadcast address, which every machine on 127.x hears.</summary>
        static void BroadcastOnLoopback(AppOnDevice app)
        {
            // Single throws unless exactly one preferences file exists anywhere under the app's
            // data directory.
            string preferences = System.IO.Directory.GetFiles(app.DataDirectory, "*_preferences.xml", System.IO.SearchOption.AllDirectories).Single();
            XDocument map = XDocument.Load(preferences);
            // Single again requires exactly one entry with this name, so the preference must
            // already have been written by an earlier run of the app.
            map.Root.Elements().Single(e => (string)e.Attribute("name") == "BRARETEC.POS.DiscoveryAddress").Value = "127.255.255.255";
            map.Save(preferences);
            // The address changes only after the restart, and LogIn is awaited so callers can sign
            // in straight away.
            app.Restart();
            app.WaitForPage<LogInPage>();
        }

        /// <summary>
        /// With two machines, a notification failure on the first must still let the user go on
        /// with the second.
        /// </summary>
        [Fact]
        public void SignIn_TheFirstMachinesNotificationsUnreachable_ConnectsTheOther_AndContinueOpensTheShell()
        {
            // Serial 20481 comes first in the discovered list; its notifications listen where the app doesn't look.
            using (var barra = new JukeboxOnMachine(hubPort: 47780))
            using (var terraza = new JukeboxOnMachine("127.0.0.2", 20482, "Jukebox Terraza"))
            using (var app = new AppOnDevice())
            {
                BroadcastOnLoopback(app);
                app.SignIn("gerente", "gerente123");
                // The first machine's notifications cannot be reached, so LogIn shows the
                // connection failure instead of moving on.
                app.WaitFor(() => app.ShownTexts().Contains(T("LogIn_ConnectFailed")), "the connection failure");
                // By now the app has started a notification connection with the second machine.
                Assert.True(terraza.Host.Hub.Conns.Values.Any(c => c.Started));
                // Continue accepts the partial result and opens the shell.
                app.Tap(T("LogIn_Continue"));
                app.WaitForShell();
                app.TapText(T("MainMenuOptionsMachines"));
                // The machine whose notifications connected is the one that ends up active.
                app.WaitFor(() => ActiveMachine(app) == "Jukebox Terraza 20482 - 127.0.0.2", "the other machine active");
            }
        }

        /// <summary>
        /// A rediscovery asked for while another discovery is still running must wait for that
        /// discovery to finish.
        /// </summary>
        [Fact]
        public async Task Rediscovery_AskedWhileADiscoveryRuns_WaitsForItsEnd()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                // The sign-in's discovery ended with nobody waiting on it.
                var discovery = ServiceLocator.Resolve<IDeviceDiscoveryService>();
                // The task is started on the UI thread and not awaited, so it is still running
                // when the second request arrives.
                Task<DiscoverResult> running = app.Ui(() => discovery.DiscoverDevices(DiscoverMode.AllBackground));
                // The second request overlaps the first.
                Task<DiscoverResult> asked = app.Ui(() => discovery.DiscoverDevices(DiscoverMode.OnlyCoreSerial));
                await asked;
                // Completing the second request before the first would mean the two ran side by
                // side.
                Assert.True(running.IsCompleted, "the rediscovery returned while the discovery still ran");
                Assert.Equal(DiscoverResult.StillCanRequestAppAction, asked.Result);
            }
        }

        /// <summary>
        /// A mode change made at the machine must rebuild the app's tabs without a new sign-in.
        /// </summary>
        [Fact]
        public void PointOfSaleMode_ChangedAtTheMachine_RebuildsTheTabs()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            using (var http = new HttpClient())
            {
                // In the default mode both account tabs are present.
                Assert.True(ShowsTabs(app, "AccountsManagement", "PrepaidAccountsManagement"));
                // The mode is changed through the machine's own HTTP endpoint, outside the app.
                Assert.True(http.PostAsync("http://127.0.0.1:50236/pos-mode", new StringContent("{\"mode\":\"Prepaid\"}")).Result.IsSuccessStatusCode);
                // The prepaid mode drops AccountsManagement but keeps the prepaid and monitoring
                // tabs.
                app.WaitFor(() => ShowsTabs(app, "PrepaidAccountsManagement", "AccountsMonitoring") && !ShowsTabs(app, "AccountsManagement"), "the tabs of the prepaid mode");
                // The prepaid screen's content appears, not just its tab.
                app.WaitFor(() => app.ShownTexts().Contains(T("PrepaidAccount_ShowCodes")), "the prepaid screen");
                // The screens of the old tabs are gone with them.
                Assert.Single(app.Ui(() => ((Xamarin.Forms.IElementController)app.TopPage).Descendants().OfType<Controls.DynamicContentView>().ToList()));
            }
        }

        /// <summary>
        /// A timed display still pending after sign-out must not break the next session.
        /// </summary>
        [Fact]
        public void SignOut_WhilePrepaidCodesAreShownForAWhile_TheAppGoesOnPastTheirHideTime()
        {
            using (var jukebox = new JukeboxOnMachine())
            {
                // The setting is changed before the app signs in, so the session starts with it.
                jukebox.Read(m => m.D.AccountsConfiguration.IsShowAccountCodesEnabled = false);
                using (var app = JukeboxOnMachine.SignedIn())
                {
                    app.TapText(T("MainMenuOptionsPrepaidAccountsManagement"));
                    // Idle is awaited so the tap lands after the screen has finished loading.
                    app.WaitFor(() => app.ShownTexts().Contains(T("PrepaidAccount_ShowCodes")) && app.Idle(), "the prepaid screen");
                    app.Tap(T("PrepaidAccount_ShowCodes")); // shown for 59 s
                    SignOut(app);
                    // The 61 seconds outlast the 59-second display, so its hide time passes while
                    // no session is open. The next sign-in must still reach the shell.
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(61));
                    app.SignIn("gerente", "gerente123");
                    app.WaitForShell();
                }
            }
        }

        /// <summary>
        /// Switching the active machine must move both the machine subscription and the
        /// notification connection to the other machine.
        /// </summary>
        [Fact]
        public void Machines_SwitchingTheActiveMachine_ShowsTheOtherMachine()
        {
            using (var barra = new JukeboxOnMachine())
            using (var terraza = new JukeboxOnMachine("127.0.0.2", 20482, "Jukebox Terraza"))
            using (var app = new AppOnDevice())
            {
                BroadcastOnLoopback(app);
                app.SignIn("gerente", "gerente123");
                app.WaitForShell();

                app.TapText(T("MainMenuOptionsMachines"));
                // Which machine is active first is not fixed, so the test waits for both rows and
                // then branches on the active one.
                app.WaitFor(() => app.Rows().Length == 2 && ActiveMachine(app) != "", "both machines and the active one");
                bool barraActive = ActiveMachine(app) == "Jukebox Barra 20481 - 127.0.0.1";
                (JukeboxOnMachine active, JukeboxOnMachine other) = barraActive ? (barra, terraza) : (terraza, barra);
                // Before the switch, the active machine holds a subscribed session.
                app.WaitFor(() => active.Read(m => m.Sessions.Any(s => s.Subscribed)), "the first machine subscribed");

                // Tapping the other machine's row makes it active.
                app.TapRow(barraActive ? "Jukebox Terraza" : "Jukebox Barra");
                app.WaitFor(() => ActiveMachine(app) == (barraActive ? "Jukebox Terraza 20482 - 127.0.0.2" : "Jukebox Barra 20481 - 127.0.0.1"), "the other machine active");
                // Both must hold at once: the new machine subscribed and the old one with no
                // subscribed session left.
                app.WaitFor(() => other.Read(m => m.Sessions.Any(s => s.Subscribed)) && !active.Read(m => m.Sessions.Any(s => s.Subscribed)), "the subscription moved");
                // The notification connections follow: started on the new machine and none left on
                // the old one.
                app.WaitFor(() => other.Host.Hub.Conns.Values.Any(c => c.Started) && active.Host.Hub.Conns.IsEmpty, "the notifications moved");
            }
        }

        /// <summary>Closes the session with the shell's button, answers yes and waits for LogIn.</summary>
        static void SignOut(AppOnDevice app)
        {
            app.Tap(T("Shell_CloseSession"));
            // The localized text holds parts separated by '|', and the dialog's message is the
            // part at index 1. For example, "Title|Question" gives "Question".
            string question = T("Shell_ConfirmCloseSession").Split('|')[1];
            // Polls until a dialog with that message is open, then presses its localized Yes
            // button.
            app.WaitFor(() => UserDialogs.OpenDialogs.LastOrDefault(d => d.Message == question), "the question").Press(T("AlertCommand_Yes"));
            app.WaitForPage<LogInPage>();
        }

        /// <summary>
        /// Signing out must end the session on the machine and close the notifications.
        /// </summary>
        [Fact]
        public void SignOut_ReturnsToLogIn_AndTheJukeboxSeesTheLogOut()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                // A started connection is awaited first, so the later empty check shows that
                // signing out closed it.
                app.WaitFor(() => jukebox.Host.Hub.Conns.Values.Any(c => c.Started), "the notifications connected");
                SignOut(app);
                // The single session records the logout reason and is no longer subscribed.
                app.WaitFor(() => jukebox.Read(m => m.Sessions.Single().EndReason == "logout" && !m.Sessions.Single().Subscribed), "the log out");
                app.WaitFor(() => jukebox.Host.Hub.Conns.IsEmpty, "the notifications closed");
            }
        }

        /// <summary>
        /// A demo session must not leave the next real sign-in cut off from the machine.
        /// </summary>
        [Fact]
        public void SignIn_AfterADemoSession_RunsOnTheMachine()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = new AppOnDevice())
            {
                app.WaitForPage<LogInPage>();
                // The DEMO sign-in reaches the shell while the machine is running.
                app.SignIn("DEMO", "ATR");
                app.WaitForShell();
                SignOut(app);

                app.SignIn("gerente", "gerente123");
                app.WaitForShell();
                // OpenAt opens an account at the given place on the machine. Its code must then
                // appear in the app's grid, which shows the app is talking to the machine.
                AccountInfo open = jukebox.Read(m => JukeboxAccountTests.OpenAt(m, "BARRA|SILLA|2"));
                app.WaitFor(() => app.GridRows().Any(r => r.Contains(open.Code)), "the account opened at the machine");
                app.TapText(T("MainMenuOptionsMachines"));
                app.WaitFor(() => ActiveMachine(app) == "Jukebox Barra 20481 - 127.0.0.1", "the machine active");
            }
        }

        [Fact]
        public void SignOut_WhileTheMachineIsAway_LeavesNoNotificationsOnceItIsBack()
        {
            // The machine is not in a using block, because it is disposed mid-test and a new one
            // is assigned to the same variable.
            var jukebox = new JukeboxOnMachine();
            using (var app = JukeboxOnMachine.SignedIn())
            {
                app.WaitFor(() => jukebox.Host.Hub.Conns.Values.Any(c => c.Started), "the notifications connected");
                // The machine goes away while its notifications are connected.
                jukebox.Dispose();
                SignOut(app); // the log out fails; the app was trying its notifications again every 2 s
                // A new machine comes back on the same address and serial.
                using (jukebox = new JukeboxOnMachine())
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(4)); // two such tries
                    // An empty hub shows the signed-out app stopped reconnecting.
                    Assert.Empty(jukebox.Host.Hub.Conns);
                }
            }
        }

        /// <summary>
        /// A restart must close the old app's notification connection before LogIn shows.
        /// </summary>
        [Fact]
        public void Restart_EndsTheNotificationsOfTheAppThatWasRunning()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = JukeboxOnMachine.SignedIn())
            {
                app.WaitFor(() => jukebox.Host.Hub.Conns.Values.Any(c => c.Started), "the notifications connected");
                // Restart replaces the running app. By the time LogIn shows, the machine must no
                // longer hold its connection.
                app.Restart();
                app.WaitForPage<LogInPage>();
                Assert.Empty(jukebox.Host.Hub.Conns);
            }
        }

        /// <summary>
        /// Connecting notifications twice to one machine must leave a single connection.
        /// </summary>
        [Fact]
        public async Task Notifications_ConnectedTwiceToOneMachine_KeepOneConnection()
        {
            using (var jukebox = new JukeboxOnMachine())
            using (var app = new AppOnDevice())
            {
                // As when the picker's retry and the user's choice of the machine both connect it.
                var notifications = ServiceLocator.Resolve<INotificationsHubManager>();
                // The device is built by hand with the first machine's name, address and serial,
                // so the manager is called directly without any sign-in.
                var device = new JukeboxDevice("Jukebox Barra", "127.0.0.1", 20481, DateTime.Now, "");
                await notifications.ConnectToDeviceNotifications(device);
                // The second call for the same device must not open another connection.
                await notifications.ConnectToDeviceNotifications(device);
                Assert.Single(jukebox.Host.Hub.Conns);
            }
        }

        /// <summary>
        /// A call that fails because the machine is gone must open the machine picker, and Retry
        /// must find the machine again.
        /// </summary>
        [Fact]
        public void LostMachine_OpensTheMachinePicker_AndRetryFindsItAgain()
        {
            // The machine is disposed mid-test and replaced, so it is not in a using block.
            var jukebox = new JukeboxOnMachine();
            using (var app = JukeboxOnMachine.SignedIn())
            {
                app.WaitFor(() => ShowsTabs(app, "RemoteControl"), "the remote control tab");
                app.TapText(T("MainMenuOptionsRemoteControl"));
                // The machine goes away after the remote control screen opened, so the next tap's
                // call fails.
                jukebox.Dispose();
                app.Tap(T("RemoteControl_VolumeUp"));
                // The failed call brings up the picker page.
                app.WaitForPage<WaitUserActionPage>();
                app.WaitFor(() => app.ShownTexts().Contains(T("WaitUserAction_NoMachines")), "no machine in the picker");

                using (jukebox = new JukeboxOnMachine())
                {
                    app.Tap(T("WaitUserAction_Retry"));
                    // After Retry the machine that came back is listed as found and authenticated.
                    app.WaitFor(() => app.Rows().Any(r => r.Contains("Jukebox Barra") && r.Contains(T("DeviceAuthenticationStatusAuthenticated"))), "the machine found again, signed in");
                    app.TapRow("Jukebox Barra");
                    app.WaitForPage<ShellPage>();
                    app.Tap(T("RemoteControl_VolumeUp"));
                    // The volume-up must land on the newly started machine.
                    app.WaitFor(() => jukebox.Read(m => m.Volume == m.D.Volume + 5), "the volume raised on the machine found again");
                }
            }
        }

        /// <summary>
        /// Losing one of two machines must open a single picker, even when an earlier session's
        /// shell still exists.
        /// </summary>
        [Fact]
        public void LostMachine_OneOfTwoAfterAnEarlierSession_OpensOnePicker_AndChoosingItLeavesNone()
        {
            using (var barra = new JukeboxOnMachine())
            {
                // This machine is disposed mid-test and replaced, so it is not in a using block.
                var terraza = new JukeboxOnMachine("127.0.0.2", 20482, "Jukebox Terraza");
                using (var app = new AppOnDevice())
                {
                    // An earlier session's shell, signed out once its places have loaded, must hear no more of discovery.
                    BroadcastOnLoopback(app);
                    app.SignIn("cajero", "cajero123");
                    app.WaitFor(() => app.GridRows().Length > 0, "the cashier's places");
                    // Back on the shell asks to close the session, and answering yes signs cajero
                    // out.
                    app.PressBack();
                    app.WaitFor(() => UserDialogs.OpenDialogs.LastOrDefault(), "the question").Press(T("AlertCommand_Yes"));
                    app.WaitForPage<LogInPage>();

                    app.SignIn("gerente", "gerente123");
                    app.WaitFor(() => ShowsTabs(app, "Machines"), "the shell's tabs");
                    app.TapText(T("MainMenuOptionsMachines"));
                    app.WaitFor(() => app.Rows().Length == 2 && ActiveMachine(app) != "", "both machines and the active one");
                    if (!ActiveMachine(app).Contains("Jukebox Terraza"))
                    {
                        app.TapRow("Jukebox Terraza");
                    }
                    app.WaitFor(() => terraza.Host.Hub.Conns.Values.Any(c => c.Started), "the machine on 127.0.0.2 active");

                    // The active machine is lost, so the next tab's call fails and opens the
                    // picker.
                    terraza.Dispose();
                    app.TapText(T("MainMenuOptionsPrepaidAccountsManagement"));
                    app.WaitForPage<WaitUserActionPage>();
                    // The picker still lists the machine that is running.
                    app.WaitFor(() => app.Rows().Any(r => r.Contains("Jukebox Barra")), "the machine still answering");
                    // Exactly one modal shows: the earlier session's shell did not open a second
                    // picker.
                    Assert.Single(app.Ui(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack));

                    using (terraza = new JukeboxOnMachine("127.0.0.2", 20482, "Jukebox Terraza"))
                    {
                        app.Tap(T("WaitUserAction_Retry"));
                        app.WaitFor(() => app.Rows().Any(r => r.Contains("Jukebox Terraza") && r.Contains(T("DeviceAuthenticationStatusAuthenticated"))), "the machine found again, signed in");
                        app.TapRow("Jukebox Terraza");
                        app.WaitForPage<ShellPage>();
                        // Choosing the machine closes the picker and leaves no modal behind.
                        Assert.Empty(app.Ui(() => Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack));
                    }
                }
            }
        }
    }
}
