using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.StandIn;
using BRARETEC.Mobile.POS.Droid;
using BRARETEC.Mobile.POS.Resources;
using Xamarin.Forms;
using Xunit;

// The Android stand-in runs one app per process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRARETEC.Mobile.POS.Tests
{
    /// <summary>
    /// The app on the Android stand-in, started through MainActivity with fresh device storage whose
    /// preferences point discovery and the demo device at 127.0.0.1. The helpers act as a user
    /// through Xamarin.Forms: they read what the page on top shows and tap, type and go back there.
    /// </summary>
    public sealed class AppOnDevice : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        public AppOnDevice()
        {
            DataDirectory = Path.Combine(Path.GetTempPath(), "android-data-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ANDROID_DATA", DataDirectory);
            string package = (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute("package");
            string preferences = Path.Combine(DataDirectory, "data", package, "shared_prefs", package + "_preferences.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(preferences));
            new XElement("map",
                new XElement("string", new XAttribute("name", "BRARETEC.POS.DiscoveryAddress"), "127.0.0.1"),
                new XElement("string", new XAttribute("name", "BRARETEC.POS.DemoDeviceAddress"), "127.0.0.1")).Save(preferences);
            Start();
        }

        public string DataDirectory { get; }

        public Page TopPage => DeviceHost.TopPage;

        /// <summary>Closes the app and starts it again, as a new process would (no language set yet).</summary>
        public void Restart()
        {
            DeviceHost.Stop();
            Strings.Culture = null;
            Start();
        }

        /// <summary>Waits for the page on top to be a TPage.</summary>
        public TPage WaitForPage<TPage>() where TPage : Page => (TPage)WaitFor(() => TopPage as TPage, typeof(TPage).Name);

        /// <summary>
        /// Waits for the shell on top with its tabs (Machines is always there) and no busy indicator: its
        /// first tab has loaded, as a person sees before acting.
        /// </summary>
        public void WaitForShell() => WaitFor(() => TopPage is Views.ShellPage && ShownTexts().Contains(Text("MainMenuOptionsMachines", "en")) && Idle(), "the shell loaded");

        /// <summary>No busy indicator is shown on the page on top.</summary>
        public bool Idle() => Ui(() => !Shown<ActivityIndicator>().Any());

        /// <summary>Waits until the function, run on the main thread, gives a value (or true).</summary>
        public T WaitFor<T>(Func<T> shown, string what)
        {
            DateTime end = DateTime.UtcNow + Timeout;
            while (true)
            {
                T value = DeviceHost.Invoke(shown);
                if (!EqualityComparer<T>.Default.Equals(value, default(T)))
                {
                    return value;
                }
                Assert.True(DateTime.UtcNow < end, "Not shown in time: " + what);
                Thread.Sleep(50);
            }
        }

        public void Ui(Action action) => DeviceHost.Invoke(action);

        public T Ui<T>(Func<T> func) => DeviceHost.Invoke(func);

        /// <summary>The views of the page on top that are shown (they and their parents visible).</summary>
        public IEnumerable<T> Shown<T>() where T : VisualElement =>
            ((IElementController)TopPage).Descendants().OfType<T>().Where(v => Ancestors(v).OfType<VisualElement>().All(e => e.IsVisible));

        public string[] ShownTexts() => Ui(() => Shown<Label>().Select(l => l.Text).Concat(Shown<Button>().Select(b => b.Text)).ToArray());

        public void Type(string placeholder, string text) => Ui(() => Shown<Entry>().Single(e => e.Placeholder == placeholder).Text = text);

        public void Tap(string buttonText) => Ui(() => Shown<Button>().Single(b => b.Text == buttonText && b.IsEnabled).SendClicked());

        /// <summary>Taps the shown text where it answers taps (a tab header, for one).</summary>
        public void TapText(string text) => Ui(() =>
        {
            Label label = Shown<Label>().First(l => l.Text == text);
            View target = Ancestors(label).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            target.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(target);
        });

        /// <summary>Presses the device's back key.</summary>
        public void PressBack() => Ui(() =>
        {
            DeviceHost.CurrentActivity.DispatchKeyEvent(new Android.Views.KeyEvent(Android.Views.KeyEventActions.Down, Android.Views.Keycode.Back));
            DeviceHost.CurrentActivity.DispatchKeyEvent(new Android.Views.KeyEvent(Android.Views.KeyEventActions.Up, Android.Views.Keycode.Back));
        });

        /// <summary>Signs in on the LogIn page and waits for the next page.</summary>
        public void SignIn(string user, string password, string culture = "en")
        {
            Type(Text("LogIn_UserName", culture), user);
            Type(Text("LogIn_Password", culture), password);
            Tap(Text("LogIn_LogIn", culture));
        }

        /// <summary>Taps the row of a list shown on top that shows the text.</summary>
        public void TapRow(string text) => Ui(() =>
        {
            foreach (ListView list in Shown<ListView>())
            {
                var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (Texts(rows[i]).Contains(text))
                    {
                        list.NotifyRowTapped(i, rows[i]);
                        return;
                    }
                }
            }
            Assert.Fail("No row shows " + text);
        });

        /// <summary>The texts of each row of the lists shown on top.</summary>
        public string[][] Rows() => Ui(() => Shown<ListView>()
            .SelectMany(list => ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>())
            .Select(cell => Texts(cell).ToArray()).ToArray());

        public static string Text(string key, string culture) => Strings.ResourceManager.GetString(key, new CultureInfo(culture));

        public void Dispose()
        {
            DeviceHost.Stop();
            try
            {
                Directory.Delete(DataDirectory, true);
            }
            catch (IOException)
            {
            }
        }

        private void Start()
        {
            DeviceHost.Launch(typeof(MainActivity));
            WaitFor(() => TopPage, "the first page");
        }

        private static IEnumerable<Element> Ancestors(Element element)
        {
            for (Element e = element; e != null && !(e is Page); e = e.Parent)
            {
                yield return e;
            }
        }

        private static IEnumerable<string> Texts(Cell cell) => cell is TextCell text
            ? new[] { text.Text, text.Detail }
            : ((IElementController)((ViewCell)cell).View).Descendants().OfType<Label>().Select(l => l.Text).Prepend((((ViewCell)cell).View as Label)?.Text);

        /// <summary>What the view holders drew in the grids shown on top: per child view of each grid's RecyclerView, its shown TextViews' texts.</summary>
        public string[][] GridRows() => Ui(() => GridChildren().Select(row => ShownTextViews(row).Select(t => t.Text).ToArray()).ToArray());

        /// <summary>Touches the first grid row that shows the text, as a finger does (down, then up).</summary>
        public void TapGridRow(string text) => Assert.True(Ui(() =>
        {
            Android.Views.View row = GridChildren().FirstOrDefault(r => ShownTextViews(r).Any(t => t.Text == text));
            float x = (row?.Left + row?.Right) / 2f ?? 0, y = (row?.Top + row?.Bottom) / 2f ?? 0;
            long now = System.Environment.TickCount64;
            foreach (var action in new[] { Android.Views.MotionEventActions.Down, Android.Views.MotionEventActions.Up })
            {
                row?.Parent.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(now, now, action, x, y, Android.Views.MetaKeyStates.None));
            }
            return row != null;
        }), "No grid row shows " + text);

        private IEnumerable<Android.Views.View> GridChildren() => Shown<Controls.GridViewExt.GridViewExt>()
            .Select(grid => (Xamarin.Forms.Platform.Android.Platform.GetRenderer(grid) as Droid.Controls.GridViewExt.GridViewRenderer)?.Control)
            .Where(list => list != null) // a grid just shown gets its renderer when the main thread is next idle
            .SelectMany(list => Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt));

        private static IEnumerable<Android.Widget.TextView> ShownTextViews(Android.Views.View view) =>
            view.Visibility != Android.Views.ViewStates.Visible ? Enumerable.Empty<Android.Widget.TextView>()
            : view is Android.Widget.TextView text ? new[] { text }
            : view is Android.Views.ViewGroup group ? Enumerable.Range(0, group.ChildCount).SelectMany(i => ShownTextViews(group.GetChildAt(i)))
            : Enumerable.Empty<Android.Widget.TextView>();
    }
}
