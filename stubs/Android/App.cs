// A plain stand-in for Android (Android.App), not Android.
using System;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Context
    {
        internal Application(InstalledApp app)
        {
            App = app;
            Context = this;
        }

        /// <summary>The running app's application context.</summary>
        public static Context Context { get; private set; }

        public override Context ApplicationContext => this;
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        internal void Attach(Application application)
        {
            App = application.App;
        }

        /// <summary>What the device does to start the activity.</summary>
        internal void PerformStart()
        {
            OnCreate(null);
            OnStart();
            OnResume();
        }

        public void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            // Here Finish runs OnPause, OnStop and OnDestroy at once, before it returns; Android's
            // finish only schedules these callbacks for later.
            OnPause();
            OnStop();
            OnDestroy();
            DeviceHost.OnActivityFinished(this);
        }

        /// <summary>
        /// This stub passes the action to DeviceHost.Looper.Post in every case; Android runs it at
        /// once when the call comes from the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action) => DeviceHost.Looper.Post(action);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>A key press: OnKeyDown for the down event; the back key's up event is a back press.</summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.Action == KeyEventActions.Down)
            {
                return OnKeyDown(e.KeyCode, e);
            }
            if (e.KeyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }
            return false;
        }

        public virtual bool OnKeyDown([Android.Runtime.GeneratedEnum] Keycode keyCode, KeyEvent e) => false;

        /// <summary>The default back press closes the activity.</summary>
        public virtual void OnBackPressed() => Finish();
    }
}
