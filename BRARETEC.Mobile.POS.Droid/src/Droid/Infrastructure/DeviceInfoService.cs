/*
 * Reports device, screen and application details to the shared infrastructure interface. Values
 * come from Android Build fields, the system display metrics and the package manager of the
 * Xamarin.Forms application context. Each property reads its value again on every get, with no
 * caching. The build date is taken from the timestamp of the dex entry inside the installed APK.
 */
namespace BRARETEC.Mobile.POS.Droid.Infrastructure
{
  using System;
  using Android;
  using Android.Content.PM;
  using Android.Hardware;
  using Android.OS;
  using Android.Telephony;
  using Java.Text;
  using Java.Util;
  using Java.Util.Zip;
  using Xamarin.Forms;
  using Mobile.POS.Infrastructure;

  public class DeviceInfoService : IDeviceInfoService
  {
    #region Constants

    /// <summary>
    /// Name of the APK entry whose zip timestamp is reported as the build date.
    /// </summary>
    private const string DalvikExecutable = "classes.dex";

    #endregion

    #region Properties

    public string Id
    {
      get { return Build.Serial; }
    }

    public string DeviceVersion
    {
      get { return Build.VERSION.Release; }
    }

    public string ApplicationVersionName
    {
      get
      {
        PackageInfo info = Forms.Context.ApplicationContext.PackageManager
                                .GetPackageInfo(Forms.Context.ApplicationContext.PackageName, PackageInfoFlags.Activities);

        // Without package info, an empty string is returned rather than null.
        if (info != null)
        {
          return info.VersionName;
        }

        return String.Empty;
      }
    }

    /// <summary>
    /// Parses the release string as a Version. "6.0.1" gives 6.0.1, and a single-part release such
    /// as "10" gives 10.0. A release that still cannot be parsed gives 0.0.
    /// </summary>
    public Version DeviceVersionNumber
    {
      get
      {
        try
        {
          // A null release makes Contains throw, which is caught below and also gives 0.0.
          return new Version(DeviceVersion.Contains(".") ? DeviceVersion : DeviceVersion + ".0");
        }
        catch
        {
          return new Version();
        }
      }
    }

    public string Manufacturer
    {
      get { return Build.Manufacturer; }
    }

    public string Model
    {
      get { return Build.Model; }
    }

    public string OperatingSystem
    {
      get { return $"{Build.VERSION.Release} - SDK: {Build.VERSION.SdkInt}"; }
    }

    public Platform Platform
    {
      get { return Mobile.POS.Infrastructure.Platform.Android; }
    }

    public float Density
    {
      get { return Android.Content.Res.Resources.System.DisplayMetrics.Density; }
    }

    public float ScaledDensity
    {
      get { return Android.Content.Res.Resources.System.DisplayMetrics.ScaledDensity; }
    }

    public bool IsFrontCameraAvailable
    {
      get { return Forms.Context.ApplicationContext.PackageManager.HasSystemFeature(PackageManager.FeatureCameraFront); }
    }

    public bool IsRearCameraAvailable
    {
      get { return Forms.Context.ApplicationContext.PackageManager.HasSystemFeature(PackageManager.FeatureCamera); }
    }

    public bool IsSimulator
    {
      // Only the exact product string "google_sdk" counts; any other product name returns false.
      get { return Build.Product.Equals("google_sdk"); }
    }

    public DateTime BuildDate
    {
      get
      {
        // SourceDir is the path of the installed APK, opened as a zip archive. The finally block
        // closes it even when reading the entry fails.
        ZipFile apk = new ZipFile(Forms.Context.ApplicationContext.PackageManager
                                            .GetApplicationInfo(Forms.Context.ApplicationContext.PackageName, PackageInfoFlags.Activities)
                                            .SourceDir);
        try
        {
          ZipEntry classes = apk.GetEntry(DalvikExecutable);
          DateFormat.Instance.TimeZone = Java.Util.TimeZone.GetTimeZone("gmt");
          // The entry time is in milliseconds since the Unix epoch, which JavaDateToDateTime turns
          // into a UTC DateTime.
          Date date = new Date(classes.Time);
          return JavaDateToDateTime(date);
        }
        finally
        {
          apk.Close();
        }
      }
    }

    public bool IsiPad
    {
      // An Android device is never reported as an iPad.
      get { return false; }
    }

    public int ScreenHeight
    {
      get
      {
        var displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;
        // Dividing physical pixels by density gives density-independent units: 1920 px at density
        // 3.0 gives 640. The cast truncates any fraction, so 1000 px at 1.5 gives 666.
        return (int)(displayMetrics.HeightPixels / displayMetrics.Density);
      }
    }

    public int ScreenWidth
    {
      get
      {
        var displayMetrics = Android.Content.Res.Resources.System.DisplayMetrics;
        return (int)(displayMetrics.WidthPixels / displayMetrics.Density);
      }
    }

    #endregion

    #region Methods

    #region Date/Time conversions

    /// <summary>
    /// Converts a Java.Util.Date object to a native DateTime.
    /// </summary>
    private DateTime JavaDateToDateTime(Date date)
    {
      long millisecondsSinceEpoch = date.Time;
      // Adds the milliseconds to the Unix epoch in UTC. The result has Kind Utc, so comparing it
      // with local times needs a conversion.
      return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Add(
        TimeSpan.FromMilliseconds(millisecondsSinceEpoch));
    }

    /// <summary>
    /// Converts a native DateTime to a Java.Util.Date
    /// </summary>
    private Date DateTimeToJavaDate(DateTime date)
    {
      // Converts to UTC first so that local and UTC inputs for the same instant give the same
      // Date. The cast drops fractional milliseconds.
      return new Date((long)(date.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc))
                                 .TotalMilliseconds));
    }

    #endregion

    #endregion

  }
}
