// A plain stand-in for Android, not Android: the device's side of it. One main (UI) thread with a
// queue, the device's storage folder ($ANDROID_DATA), the installed app read from its files, and
// the start of an activity as a tap on the app's icon would do it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Xamarin.Forms;

namespace Android.StandIn
{
    /// <summary>The device: starts and stops the app, runs work on its main thread.</summary>
    public static class DeviceHost
    {
        private static MainLooper s_looper;

        /// <summary>The device storage folder: $ANDROID_DATA, else ./android-data.</summary>
        public static string DataDirectory =>
            Path.GetFullPath(System.Environment.GetEnvironmentVariable("ANDROID_DATA") is string d && d.Length > 0 ? d : "android-data");

        public static Activity CurrentActivity { get; internal set; }

        /// <summary>The Forms page on top of the displayed activity.</summary>
        public static Page TopPage { get; internal set; }

        /// <summary>The exception that ended the app's main thread, if one did.</summary>
        public static Exception Crash => s_looper?.Crash;

        public static event Action<Activity> ActivityDisplayed;
        public static event Action<Activity> ActivityFinished;
        public static event Action<Page> TopPageChanged;
        public static event Action<Exception> Crashed;

        internal static MainLooper Looper => s_looper;

        /// <summary>
        /// Starts the app's process (a new main thread, preferences read again from their file)
        /// and its activity: OnCreate, OnStart, OnResume. Any running app is stopped first.
        /// </summary>
        public static Activity Launch(Type activityType)
        {
            Stop();
            InstalledApp app = InstalledApp.Load(activityType.Assembly);
            s_looper = new MainLooper(ex => Crashed?.Invoke(ex));
            Invoke(() =>
            {
                var application = new Android.App.Application(app);
                var activity = (Activity)Activator.CreateInstance(activityType);
                activity.Attach(application);
                CurrentActivity = activity;
                activity.PerformStart();
                ActivityDisplayed?.Invoke(activity);
            });
            return CurrentActivity;
        }

        /// <summary>Ends the app's process: its activity is destroyed and its main thread stops.</summary>
        public static void Stop()
        {
            MainLooper looper = s_looper;
            if (looper == null)
            {
                return;
            }
            if (looper.Crash == null)
            {
                Invoke(() => CurrentActivity?.Finish());
            }
            looper.Quit();
            s_looper = null;
            CurrentActivity = null;
            TopPage = null;
            Preferences.SharedPreferencesStore.Reset();
        }

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        public static T Invoke<T>(Func<T> func)
        {
            MainLooper looper = s_looper ?? throw new InvalidOperationException("No app is running.");
            return looper.Send(func);
        }

        internal static void OnActivityFinished(Activity activity) => ActivityFinished?.Invoke(activity);

        internal static void SetTopPage(Page page)
        {
            TopPage = page;
            TopPageChanged?.Invoke(page);
        }
    }

    /// <summary>The main thread: runs posted work in order, then its idle handlers.</summary>
    internal sealed class MainLooper : SynchronizationContext
    {
        private readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>();
        private readonly List<Action> m_idleHandlers = new List<Action>();
        private readonly Thread m_thread;
        private readonly Action<Exception> m_crashed;

        public MainLooper(Action<Exception> crashed)
        {
            m_crashed = crashed;
            m_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            // The device's locale.
            m_thread.CurrentCulture = m_thread.CurrentUICulture = new CultureInfo("en-US");
            m_thread.Start();
        }

        public Exception Crash { get; private set; }

        public bool IsMainThread => Thread.CurrentThread == m_thread;

        public void AddIdleHandler(Action handler) => m_idleHandlers.Add(handler);

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Send<object>(() => { d(state); return null; });

        public void Post(Action action)
        {
            if (!m_queue.IsAddingCompleted)
            {
                try
                {
                    m_queue.Add(action);
                }
                catch (InvalidOperationException)
                {
                    // The process has ended.
                }
            }
        }

        public void PostDelayed(Action action, TimeSpan delay)
        {
            Timer timer = null;
            timer = new Timer(_ => { timer.Dispose(); Post(action); }, null, delay, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Runs the function on the main thread and waits for its result. An exception it throws
        /// ends the app, as on a device, and is thrown here too.
        /// </summary>
        public T Send<T>(Func<T> func)
        {
            if (IsMainThread)
            {
                return func();
            }
            var done = new ManualResetEventSlim();
            T result = default(T);
            Post(() =>
            {
                result = func();
                done.Set();
            });
            while (!done.Wait(100))
            {
                if (Crash != null || m_queue.IsAddingCompleted)
                {
                    throw new InvalidOperationException("The app's main thread has stopped.", Crash);
                }
            }
            return result;
        }

        public void Quit()
        {
            m_queue.CompleteAdding();
            if (!IsMainThread)
            {
                m_thread.Join(TimeSpan.FromSeconds(10));
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            while (m_queue.TryTake(out Action action, Timeout.Infinite))
            {
                try
                {
                    action();
                    if (m_queue.Count == 0)
                    {
                        foreach (Action handler in m_idleHandlers.ToList())
                        {
                            handler();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // As on a device, an exception on the main thread ends the app.
                    Crash = ex;
                    m_queue.CompleteAdding();
                    Console.Error.WriteLine("FATAL EXCEPTION: main");
                    Console.Error.WriteLine(ex);
                    m_crashed(ex);
                }
            }
        }
    }

    /// <summary>The installed app: its assembly, its files beside it and its AndroidManifest.xml.</summary>
    internal sealed class InstalledApp
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public Assembly Assembly { get; private set; }
        public string Directory { get; private set; }
        public string PackageName { get; private set; }
        public string VersionName { get; private set; }
        public int VersionCode { get; private set; }
        public string Label { get; private set; }

        /// <summary>The package file, made by the app's build.</summary>
        public string SourceDir => Path.Combine(Directory, "base.apk");

        public string DataDirectory => Path.Combine(DeviceHost.DataDirectory, "data", PackageName);

        /// <summary>The app's generated Resource class (Resource.Id, .Layout, .Drawable).</summary>
        public Type ResourceClass(string nested) =>
            Assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null)?.GetNestedType(nested);

        public static InstalledApp Load(Assembly assembly)
        {
            string directory = Path.GetDirectoryName(assembly.Location);
            XElement manifest = XDocument.Load(Path.Combine(directory, "AndroidManifest.xml")).Root;
            return new InstalledApp
            {
                Assembly = assembly,
                Directory = directory,
                PackageName = (string)manifest.Attribute("package"),
                VersionName = (string)manifest.Attribute(AndroidNs + "versionName"),
                VersionCode = (int?)manifest.Attribute(AndroidNs + "versionCode") ?? 0,
                Label = (string)manifest.Element("application")?.Attribute(AndroidNs + "label"),
            };
        }
    }
}
