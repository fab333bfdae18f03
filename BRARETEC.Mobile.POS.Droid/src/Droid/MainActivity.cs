/*
 * Starts the Xamarin.Forms app in a landscape activity and routes the hardware volume keys to a
 * remote jukebox device when one is active and allowed. OnCreate keeps the screen on, initializes
 * the dialog and Forms libraries, installs a process-wide certificate check, and then loads App
 * with a new StartupManager. OnKeyDown asks ProcessKey first and falls back to normal Android
 * handling when ProcessKey declines the key. OnDestroy closes every notifications-hub connection
 * before the activity goes away.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Net.Wifi.P2p;
using Android.Views;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Notifications;
using BRARETEC.Mobile.POS.Services;
using BRARETEC.Mobile.POS.Services.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using BRARETEC.Mobile.POS.Controls;
using Acr.UserDialogs;
using Android.Provider;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using Java.IO;
using Java.Lang;
using Java.Text;
using Java.Util;
using Autofac;
using BRARETEC.Mobile.POS.Startup;
using BRARETEC.SharedCashier.PortableTypes.Security;

namespace BRARETEC.Mobile.POS.Droid
{
    [Activity(Label = "Shared Cashier", MainLauncher = true, Icon = "@drawable/ic_launcher", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Landscape)]
    public class MainActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {            
            base.OnCreate(bundle);

            // The window flag stops the display from sleeping only while this activity's window is
            // shown.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // Both libraries are initialized before LoadApplication, because the Forms App and its
            // dialogs need them when it is built.
            UserDialogs.Init(this);
            Forms.Init(this, bundle);
                        
            // This callback is static and applies to every ServicePointManager-based HTTPS request
            // in the process, not just this activity's requests.
            ServicePointManager.ServerCertificateValidationCallback = ValidateCertificate; 

            var StartupManager = new Startup.StartupManager();

            LoadApplication(new App(StartupManager));
            
        }

        protected override void OnDestroy()
        {
            // No machine's notifications outlive the activity.
            ServiceLocator.Resolve<INotificationsHubManager>().ShutdownAllConnections();
            base.OnDestroy();
        }

        static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Any policy error, such as a host-name mismatch or an untrusted chain, returns false
            // and rejects the connection.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if(ProcessKey(keyCode, e))
            {
                // Returning true consumes the key, so Android does not also change the phone's own
                // volume.
                return true;
            }
         
            return base.OnKeyDown(keyCode, e);
        }

        public bool ProcessKey([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
           IJukeboxControlService JBService = ServiceLocator.Resolve<IJukeboxControlService>();
           IDeviceDiscoveryService DeviceService = ServiceLocator.Resolve<IDeviceDiscoveryService>();
            bool IsAction = false;

            // If any service is unresolved, no device is active, discovery is disabled, or
            // RemoteControl is not authorized, IsAction stays false and the key goes to the base
            // handler.
            if (JBService != null && DeviceService != null && DeviceService.ActiveDevice != null && DeviceService.DiscoverSatus != DiscoverSatus.Disabled
            && DeviceService.ActiveDevice.AuthorizedPolicies.HasFlag(SecurityPolicies.RemoteControl))
            {
                switch (keyCode)
                {
                    
                    case Keycode.VolumeDown:
                        JBService.VolumeDown(DeviceService.ActiveDevice);
                        IsAction = true;
                        break;                        
                    case Keycode.VolumeUp:
                        JBService.VolumeUp(DeviceService.ActiveDevice);
                        IsAction = true;
                        break;
                    case Keycode.VolumeMute:
                        JBService.Mute(DeviceService.ActiveDevice);
                        IsAction = true;
                        break;
                }                
            } 

            
            // Keys other than the three volume keys return false even when every condition holds.
            return IsAction;
        }


    }
}
