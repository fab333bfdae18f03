// Stands in for a jukebox machine (not the real one): the notifications hub, written by hand on the
// SignalR 2 persistent-connection wire protocol the app's client speaks (negotiate, connect/reconnect over
// server-sent events or long polling, start, poll, ping, abort). The app never invokes hub methods; the
// machine only sends invocations of the hub's client methods to every connection.
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
using Microsoft.AspNetCore.Http;

namespace JukeboxStandIn;

public sealed class Hub
{
    public const string HubName = "CashierNotificationsHub";
    static readonly TimeSpan KeepAlive = TimeSpan.FromSeconds(10), PollTimeout = TimeSpan.FromSeconds(30);

    public sealed class Conn
    {
        public string Id, Token, Transport;
        public bool Started;
        public long Cursor;
        public int Active;
        public DateTime LastActive = DateTime.Now;
        public readonly Channel<string> Pending = Channel.CreateUnbounded<string>();
        public readonly CancellationTokenSource Aborted = new();
        public CancellationTokenSource Current;
    }

    public readonly ConcurrentDictionary<string, Conn> Conns = new();

    /// <summary>Queues one client-method invocation for every connection.</summary>
    public void Broadcast(string method, object payload)
    {
        var inv = JsonSerializer.Serialize(new { H = HubName, M = method, A = new[] { payload } }, Json.Wire);
        foreach (var c in Conns.Values) c.Pending.Writer.TryWrite(inv);
    }

    /// <summary>Forgets connections that have had no stream or poll for a minute.</summary>
    public void Cleanup()
    {
        foreach (var c in Conns.Values)
            if (c.Active == 0 && DateTime.Now - c.LastActive > TimeSpan.FromMinutes(1)) Conns.TryRemove(c.Token, out _);
    }

    public async Task Handle(HttpContext ctx)
    {
        var path = ctx.Request.Path.Value ?? "";
        var q = ctx.Request.Query;
        if (!path.StartsWith("/signalr/", StringComparison.OrdinalIgnoreCase)) { await Text(ctx, 404, "Not found"); return; }
        var op = path.Substring("/signalr/".Length).Trim('/').ToLowerInvariant();
        var data = (string)q["connectionData"] ?? "";
        if (op != "ping" && !data.Contains("\"" + HubName + "\"", StringComparison.OrdinalIgnoreCase))
        {
            await Text(ctx, 400, "Unknown hub in connectionData: " + data);
            return;
        }
        if (op == "negotiate")
        {
            var c = new Conn { Id = Guid.NewGuid().ToString() };
            c.Token = c.Id + ":" + Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(12));
            Conns[c.Token] = c;
            // TryWebSockets is fixed at false, so a client that reads it should not try
            // WebSockets; a SignalR 2 server sets it from whether the host and its transports
            // support WebSockets.
            await Write(ctx, "application/json", JsonSerializer.Serialize(new
            {
                Url = "/signalr", ConnectionToken = c.Token, ConnectionId = c.Id, KeepAliveTimeout = 20.0, DisconnectTimeout = 30.0,
                ConnectionTimeout = 110.0, TryWebSockets = false, ProtocolVersion = "1.5", TransportConnectTimeout = 5.0, LongPollDelay = 0.0
            }));
            return;
        }
        if (op == "ping") { await Write(ctx, "application/json", "{\"Response\":\"pong\"}"); return; }
        if (!Conns.TryGetValue((string)q["connectionToken"] ?? "", out var conn)) { await Text(ctx, 403, "Unknown connection token"); return; }
        conn.LastActive = DateTime.Now;
        var transport = (string)q["transport"] ?? "";
        switch (op)
        {
            case "connect":
            case "reconnect":
                conn.Transport = transport;
                if (transport == "serverSentEvents") await Stream(ctx, conn, op == "connect");
                else if (transport == "longPolling" && op == "connect") await Write(ctx, "application/json", Frame(conn, null, true));
                else if (transport == "longPolling") await Poll(ctx, conn);
                else await Text(ctx, 400, "Unsupported transport: " + transport);
                break;
            case "poll": await Poll(ctx, conn); break;
            case "start":
                conn.Started = true;
                await Write(ctx, "application/json", "{\"Response\":\"started\"}");
                break;
            case "abort":
                Conns.TryRemove(conn.Token, out _);
                conn.Aborted.Cancel();
                await Write(ctx, "application/json", "{}");
                break;
            // The posted data is not read, no hub method runs and the reply is always an empty
            // object, whereas a SignalR 2 server would dispatch the posted invocation to the hub.
            case "send": await Write(ctx, "application/json", "{}"); break;
            default: await Text(ctx, 404, "Not found"); break;
        }
    }

    static string Frame(Conn c, List<string> messages, bool init = false) =>
        "{\"C\":\"" + Interlocked.Increment(ref c.Cursor) + "\"" + (init ? ",\"S\":1" : "") + ",\"M\":[" + string.Join(",", messages ?? new()) + "]}";

    /// <summary>Waits up to the timeout for queued invocations; null when none came or the wait was cancelled.</summary>
    static async Task<List<string>> Next(Conn c, TimeSpan timeout, CancellationToken ct)
    {
        using var t = CancellationTokenSource.CreateLinkedTokenSource(ct);
        t.CancelAfter(timeout);
        try { await c.Pending.Reader.WaitToReadAsync(t.Token); }
        catch (OperationCanceledException) { return null; }
        var list = new List<string>();
        while (c.Pending.Reader.TryRead(out var m)) list.Add(m);
        return list;
    }

    /// <summary>Takes over the connection's current stream or poll (ending an older one) until the request ends or the connection is aborted.</summary>
    static CancellationTokenSource Take(HttpContext ctx, Conn c)
    {
        var cts = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, c.Aborted.Token);
        Interlocked.Exchange(ref c.Current, cts)?.Cancel();
        Interlocked.Increment(ref c.Active);
        return cts;
    }

    static void Release(Conn c)
    {
        Interlocked.Decrement(ref c.Active);
        c.LastActive = DateTime.Now;
    }

    async Task Stream(HttpContext ctx, Conn c, bool init)
    {
        var cts = Take(ctx, c);
        try
        {
            ctx.Response.ContentType = "text/event-stream";
            ctx.Response.Headers.CacheControl = "no-cache";
            await Send(ctx, "data: initialized\n\n", cts.Token);
            if (init) await Send(ctx, "data: " + Frame(c, null, true) + "\n\n", cts.Token);
            while (!cts.IsCancellationRequested)
            {
                var batch = await Next(c, KeepAlive, cts.Token);
                if (cts.IsCancellationRequested) break;
                await Send(ctx, "data: " + (batch == null ? "{}" : Frame(c, batch)) + "\n\n", cts.Token);
            }
        }
        catch (Exception e) when (e is OperationCanceledException or IOException) { }
        finally { Release(c); }
    }

    async Task Poll(HttpContext ctx, Conn c)
    {
        var cts = Take(ctx, c);
        try
        {
            var batch = await Next(c, PollTimeout, cts.Token);
            if (!ctx.RequestAborted.IsCancellationRequested) await Write(ctx, "application/json", Frame(c, batch));
        }
        catch (Exception e) when (e is OperationCanceledException or IOException) { }
        finally { Release(c); }
    }

    static async Task Send(HttpContext ctx, string text, CancellationToken ct)
    {
        await ctx.Response.Body.WriteAsync(Encoding.UTF8.GetBytes(text), ct);
        await ctx.Response.Body.FlushAsync(ct);
    }

    static Task Write(HttpContext ctx, string type, string body)
    {
        ctx.Response.ContentType = type + "; charset=utf-8";
        return ctx.Response.WriteAsync(body);
    }

    static Task Text(HttpContext ctx, int status, string body)
    {
        ctx.Response.StatusCode = status;
        return Write(ctx, "text/plain", body);
    }
}
