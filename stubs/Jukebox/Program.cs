// Stands in for a jukebox machine (not the real one): command line, data file and the host that runs
// UDP discovery (9050), the REST API (https 50235), the notifications hub (https 47779) and the local
// control endpoint (http 50236) on one loopback address. Tests can start it in-process with
// JukeboxHost.StartAsync.
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Logging;

namespace JukeboxStandIn;

public static class Json
{
    /// <summary>What the app reads: member names as declared, enums as numbers.</summary>
    public static readonly JsonSerializerOptions Wire = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>The data file and the state dump: enums by name.</summary>
    public static readonly JsonSerializerOptions Dump = new()
    {
        PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true,
        WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true,
        Converters = { new JsonStringEnumConverter() }
    };
}

public sealed class Options
{
    public IPAddress Bind = IPAddress.Loopback;
    public string Data, Cert, CertPassword = "", Name;
    public int? Serial;
    public int RestPort = 50235, HubPort = 47779, ControlPort = 50236;

    static string ProjectDir => typeof(Options).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "ProjectDir")?.Value;

    public const string Usage = "usage: Jukebox [--bind 127.0.0.x] [--data jukebox.json] [--name NAME] [--serial N] [--cert file.pfx] [--cert-password P] [--control-port 50236]";

    public static Options Parse(string[] args)
    {
        var o = new Options();
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
            switch (args[i])
            {
                case "--bind": o.Bind = IPAddress.Parse(Next()); break;
                case "--data": o.Data = Next(); break;
                case "--name": o.Name = Next(); break;
                case "--serial": o.Serial = int.Parse(Next()); break;
                case "--cert": o.Cert = Next(); break;
                case "--cert-password": o.CertPassword = Next(); break;
                case "--control-port": o.ControlPort = int.Parse(Next()); break;
                default: throw new ArgumentException("unknown argument " + args[i]);
            }
        }
        return o;
    }

    public void Check()
    {
        // Only 127.0.0.0/8: never a wildcard or any other address.
        var b = Bind.GetAddressBytes();
        if (Bind.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork || b[0] != 127 || b[3] == 0 || b[3] == 255)
            throw new ArgumentException("--bind must be a loopback unicast address in 127.0.0.0/8, got " + Bind);
        Data ??= Path.Combine(AppContext.BaseDirectory, "jukebox.json");
        Cert ??= new[] { ProjectDir, AppContext.BaseDirectory }.Where(d => d != null).Select(d => Path.Combine(d, "certs", "jukebox.pfx"))
                                                            .FirstOrDefault(File.Exists) ?? Path.Combine(ProjectDir ?? ".", "certs", "jukebox.pfx");
        if (!File.Exists(Cert)) throw new ArgumentException("certificate not found: " + Cert + " (run stubs/Jukebox/make-cert.sh)");
    }
}

public sealed class JukeboxHost : IAsyncDisposable
{
    public Machine Machine { get; private set; }
    public Hub Hub { get; private set; }
    public Options Options { get; private set; }
    WebApplication app;
    Discovery discovery;
    readonly CancellationTokenSource stop = new();

    public static async Task<JukeboxHost> StartAsync(Options o)
    {
        o.Check();
        var data = JsonSerializer.Deserialize<DataFile>(File.ReadAllText(o.Data), Json.Dump);
        if (o.Name != null) data.MachineName = o.Name;
        if (o.Serial != null) data.CoreSerial = o.Serial.Value;
        var h = new JukeboxHost { Options = o, Machine = new Machine(data), Hub = new Hub() };
        h.Machine.Push = h.Hub.Broadcast;
        var cert = X509CertificateLoader.LoadPkcs12FromFile(o.Cert, o.CertPassword);

        // No configuration file watchers: each would hold an inotify instance after the host stops.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory, Args = new[] { "--hostBuilder:reloadConfigOnChange=false" } });
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(k =>
        {
            k.AddServerHeader = false;
            k.Listen(o.Bind, o.RestPort, l => { l.Protocols = HttpProtocols.Http1; l.UseHttps(cert); });
            k.Listen(o.Bind, o.HubPort, l => { l.Protocols = HttpProtocols.Http1; l.UseHttps(cert); });
            k.Listen(o.Bind, o.ControlPort, l => l.Protocols = HttpProtocols.Http1);
        });
        h.app = builder.Build();
        h.app.Run(ctx =>
        {
            int port = ctx.Connection.LocalPort;
            return port == o.RestPort ? Api.Rest(ctx, h.Machine)
                 : port == o.HubPort ? h.Hub.Handle(ctx)
                 : Api.Control(ctx, h.Machine, h.Hub);
        });
        h.discovery = new Discovery(h.Machine, o.Bind);
        try { await h.app.StartAsync(); }
        catch { h.discovery.Dispose(); throw; }
        _ = h.SweepLoop();
        return h;
    }

    async Task SweepLoop()
    {
        using var timer = new PeriodicTimer(TimeSpan.FromSeconds(5));
        try
        {
            while (await timer.WaitForNextTickAsync(stop.Token))
            {
                lock (Machine.Gate) Machine.Sweep();
                Hub.Cleanup();
            }
        }
        catch (OperationCanceledException) { }
    }

    public async ValueTask DisposeAsync()
    {
        stop.Cancel();
        discovery?.Dispose();
        foreach (var c in Hub.Conns.Values) c.Aborted.Cancel();
        if (app != null) { await app.StopAsync(); await app.DisposeAsync(); }
    }
}

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        JukeboxHost host;
        try { host = await JukeboxHost.StartAsync(Options.Parse(args)); }
        catch (Exception e) when (e is ArgumentException or FormatException or IOException or System.Net.Sockets.SocketException or JsonException)
        {
            Console.Error.WriteLine("jukebox: " + e.Message);
            Console.Error.WriteLine(Options.Usage);
            return 2;
        }
        var done = new TaskCompletionSource();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; done.TrySetResult(); };
        using var term = System.Runtime.InteropServices.PosixSignalRegistration.Create(System.Runtime.InteropServices.PosixSignal.SIGTERM,
                                                                                     c => { c.Cancel = true; done.TrySetResult(); });
        var o = host.Options;
        var d = host.Machine.D;
        Console.WriteLine($"jukebox ready: '{d.MachineName}' serial {d.CoreSerial} on {o.Bind} (udp {Discovery.Port}, REST https {o.RestPort}, hub https {o.HubPort}, control http {o.ControlPort})");
        await done.Task;
        await host.DisposeAsync();
        return 0;
    }
}
