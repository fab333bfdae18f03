// A plain stand-in for Android (Android.Content, .Content.PM, .Content.Res, .Preferences, .OS,
// .Runtime, .Util), not Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        internal InstalledApp App { get; set; }

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public PM.PackageManager PackageManager => new PM.StandInPackageManager(App);

        public string PackageName => App.PackageName;

        /// <summary>
        /// In this stub every context returns the single Resources.System object; on Android a
        /// context's Resources are the app's own resources, not the system ones.
        /// </summary>
        public Res.Resources Resources => Res.Resources.System;
    }

    public interface ISharedPreferences : IDisposable
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        long GetLong(string key, long defValue);
        int GetInt(string key, int defValue);
        float GetFloat(string key, float defValue);
    }

    public interface ISharedPreferencesEditor : IDisposable
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
    }
}

namespace Android.Content.PM
{
    public abstract class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureCameraFront = "android.hardware.camera.front";

        public abstract PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags);
        public abstract ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags);
        public abstract bool HasSystemFeature(string name);
    }

    internal sealed class StandInPackageManager : PackageManager
    {
        private readonly InstalledApp m_app;

        public StandInPackageManager(InstalledApp app)
        {
            m_app = app;
        }

        public override PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            Check(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = m_app.VersionName, VersionCode = m_app.VersionCode };
        }

        public override ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            Check(packageName);
            return new ApplicationInfo { PackageName = packageName, SourceDir = m_app.SourceDir };
        }

        /// <summary>This tablet has no camera.</summary>
        public override bool HasSystemFeature(string name) => false;

        private void Check(string packageName)
        {
            if (packageName != m_app.PackageName)
            {
                // Here an unknown package throws InvalidOperationException; Android's
                // PackageManager throws PackageManager.NameNotFoundException instead.
                throw new InvalidOperationException("Package not installed: " + packageName);
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string SourceDir { get; internal set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Landscape = 0
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        /// <summary>A 10-inch landscape tablet: 1920 x 1200 pixels at density 1.5.</summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// In this stub a new Configuration starts as Landscape; on Android a fresh Configuration
        /// has its orientation undefined until the system fills it in.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Landscape;
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
        Square = 3
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; } = 1920;
        public int HeightPixels { get; } = 1200;
        public float Density { get; } = 1.5f;
        public float ScaledDensity { get; } = 1.5f;
        public float Xdpi { get; } = 224f;
    }
}

namespace Android.Preferences
{
    using Android.Content;

    public static class PreferenceManager
    {
        /// <summary>The app's default preferences, kept in one file under $ANDROID_DATA.</summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            InstalledApp app = context.App ?? context.ApplicationContext.App;
            string file = Path.Combine(app.DataDirectory, "shared_prefs", app.PackageName + "_preferences.xml");
            return new SharedPreferences(SharedPreferencesStore.Get(file));
        }

        private sealed class SharedPreferences : ISharedPreferences
        {
            private readonly SharedPreferencesStore m_store;

            public SharedPreferences(SharedPreferencesStore store)
            {
                m_store = store;
            }

            public ISharedPreferencesEditor Edit() => new Editor(m_store);
            public string GetString(string key, string defValue) => m_store.Get(key, defValue);
            public bool GetBoolean(string key, bool defValue) => m_store.Get(key, defValue);
            public long GetLong(string key, long defValue) => m_store.Get(key, defValue);
            public int GetInt(string key, int defValue) => m_store.Get(key, defValue);
            public float GetFloat(string key, float defValue) => m_store.Get(key, defValue);

            public void Dispose()
            {
            }
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferencesStore m_store;
            private readonly Dictionary<string, object> m_changes = new Dictionary<string, object>();

            public Editor(SharedPreferencesStore store)
            {
                m_store = store;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public bool Commit()
            {
                m_store.Commit(m_changes);
                m_changes.Clear();
                // Here Commit returns true once the file is written, and an I/O error throws;
                // Android's commit returns false when the write fails.
                return true;
            }

            public void Dispose()
            {
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                m_changes[key] = value;
                return this;
            }
        }
    }

    /// <summary>
    /// One preferences file, read once per app process and written at each commit, in Android's
    /// XML form (&lt;map&gt;&lt;string name="key"&gt;value&lt;/string&gt;&lt;int name="key" value="1" /&gt;…&lt;/map&gt;).
    /// </summary>
    internal sealed class SharedPreferencesStore
    {
        private static readonly Dictionary<string, SharedPreferencesStore> s_stores = new Dictionary<string, SharedPreferencesStore>();
        private readonly string m_file;
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        private SharedPreferencesStore(string file)
        {
            m_file = file;
            if (!File.Exists(file))
            {
                return;
            }
            // This stub loads only string, boolean, int, long and float entries, so a set entry,
            // which Android writes for string sets, makes the constructor throw
            // InvalidDataException.
            foreach (XElement e in XDocument.Load(file).Root.Elements())
            {
                string value = (string)e.Attribute("value");
                m_values[(string)e.Attribute("name")] = e.Name.LocalName switch
                {
                    "string" => e.Value,
                    "boolean" => bool.Parse(value),
                    "int" => int.Parse(value, CultureInfo.InvariantCulture),
                    "long" => long.Parse(value, CultureInfo.InvariantCulture),
                    "float" => (object)float.Parse(value, CultureInfo.InvariantCulture),
                    _ => throw new InvalidDataException("Unknown preference type " + e.Name)
                };
            }
        }

        public static SharedPreferencesStore Get(string file)
        {
            lock (s_stores)
            {
                if (!s_stores.TryGetValue(file, out SharedPreferencesStore store))
                {
                    s_stores[file] = store = new SharedPreferencesStore(file);
                }
                return store;
            }
        }

        /// <summary>A new app process reads its preferences from the file again.</summary>
        public static void Reset()
        {
            lock (s_stores)
            {
                s_stores.Clear();
            }
        }

        public T Get<T>(string key, T defValue)
        {
            lock (m_values)
            {
                // As on Android, reading a key as another type than it was stored with fails.
                return m_values.TryGetValue(key, out object value) ? (T)value : defValue;
            }
        }

        public void Commit(Dictionary<string, object> changes)
        {
            lock (m_values)
            {
                foreach (KeyValuePair<string, object> change in changes)
                {
                    if (change.Value == null)
                    {
                        m_values.Remove(change.Key);
                    }
                    else
                    {
                        m_values[change.Key] = change.Value;
                    }
                }
                var map = new XElement("map", m_values.Select(v => v.Value is string s
                    ? new XElement("string", new XAttribute("name", v.Key), s)
                    : new XElement(TypeName(v.Value), new XAttribute("name", v.Key),
                        new XAttribute("value", Convert.ToString(v.Value, CultureInfo.InvariantCulture).ToLowerInvariant()))));
                Directory.CreateDirectory(Path.GetDirectoryName(m_file));
                string temp = m_file + ".tmp";
                new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(temp);
                File.Move(temp, m_file, true);
            }
        }

        private static string TypeName(object value) => value switch
        {
            bool _ => "boolean",
            int _ => "int",
            long _ => "long",
            _ => "float"
        };
    }
}

namespace Android.OS
{
    /// <summary>
    /// Bundle holds no values in this stub; on Android it is a key-value container.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
    }

    public static class Build
    {
        public static string Serial => "SC0000000001";
        public static string Manufacturer => "StandIn";
        public static string Model => "StandIn Tablet 10";
        public static string Product => "standin_tablet";

        public static class VERSION
        {
            public static string Release => "7.1.1";
            public static BuildVersionCodes SdkInt => BuildVersionCodes.NMr1;
        }
    }

    public enum BuildVersionCodes
    {
        NMr1 = 25
    }

    public static class Environment
    {
        /// <summary>The shared storage, a folder under $ANDROID_DATA.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string path = Path.Combine(DeviceHost.DataDirectory, "sdcard");
                // Reading this property creates the folder in this stub; Android only returns the
                // path and does not create the folder.
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

// Namespaces the app imports without using anything from them.
namespace Android.Provider { internal static class NamespaceMarker { } }
namespace Android.Webkit { internal static class NamespaceMarker { } }
namespace Android.Telephony { internal static class NamespaceMarker { } }
namespace Android.Hardware { internal static class NamespaceMarker { } }
namespace Android.Net.Wifi.P2p { internal static class NamespaceMarker { } }
