// The host's part of the plain stand-in for Android (not Android): starts the installed app's
// launcher activity as a tap on its icon would, prints a line when the activity is displayed and
// each time the page on top changes, and runs until stopped (Ctrl+C or SIGTERM).
// Usage: ANDROID_DATA=<device storage folder> dotnet run --project stubs/Android.Launcher
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Android.App;
using Android.StandIn;

Type launcher = Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
    .SelectMany(TypesOf)
    .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
    ?? throw new InvalidOperationException("No installed app has a launcher activity.");

var stopped = new ManualResetEventSlim();
int exitCode = 0;
Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
using PosixSignalRegistration sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stopped.Set(); });

DeviceHost.ActivityDisplayed += activity =>
    Console.WriteLine($"Displayed {activity.GetType().FullName} \"{launcher.GetCustomAttribute<ActivityAttribute>().Label}\"");
DeviceHost.TopPageChanged += page => Console.WriteLine($"Page on top: {page.GetType().FullName}");
DeviceHost.ActivityFinished += activity => Console.WriteLine($"Finished {activity.GetType().FullName}");
DeviceHost.Crashed += ex => { Console.WriteLine("The app has stopped: " + ex.Message); exitCode = 1; stopped.Set(); };

Console.WriteLine($"Device storage: {DeviceHost.DataDirectory}");
try
{
    DeviceHost.Launch(launcher);
}
catch (InvalidOperationException) when (DeviceHost.Crash != null)
{
}
stopped.Wait();
if (exitCode == 0)
{
    DeviceHost.Stop();
}
return exitCode;

static Type[] TypesOf(string file)
{
    try
    {
        return Assembly.LoadFrom(file).GetTypes();
    }
    catch (Exception ex) when (ex is BadImageFormatException || ex is ReflectionTypeLoadException || ex is FileLoadException)
    {
        return Array.Empty<Type>();
    }
}
