// Stands in for a jukebox machine (not the real one): the REST API the cashier app calls
// (https, /api/<Controller>/<Action>, token header ArionAuthToken, 409 for an unknown or ended session,
// 500 for a refused operation) and the local control endpoint for what happens at the machine itself.
using System.Globalization;
using System.Text.Json;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Range;
using Microsoft.AspNetCore.Http;

namespace JukeboxStandIn;

/// <summary>Request parameters: the JSON body's members first, then the query string (names case-insensitive).</summary>
public sealed class Args
{
    readonly Dictionary<string, string> values = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, JsonElement> Body = new(StringComparer.OrdinalIgnoreCase);

    public static async Task<Args> Read(HttpRequest r)
    {
        var a = new Args();
        foreach (var kv in r.Query) a.values[kv.Key] = kv.Value.ToString();
        var text = await new StreamReader(r.Body).ReadToEndAsync();
        if (!string.IsNullOrWhiteSpace(text))
        {
            try
            {
                using var doc = JsonDocument.Parse(text);
                if (doc.RootElement.ValueKind == JsonValueKind.Object)
                    foreach (var p in doc.RootElement.EnumerateObject())
                    {
                        a.Body[p.Name] = p.Value.Clone();
                        a.values[p.Name] = p.Value.ValueKind switch
                        {
                            JsonValueKind.String => p.Value.GetString(),
                            JsonValueKind.Null => null,
                            _ => p.Value.GetRawText()
                        };
                    }
            }
            catch (JsonException) { throw new Refused("The body is not JSON", 400); }
        }
        return a;
    }

    public string Str(string name) => values.TryGetValue(name, out var v) ? v : null;

    public decimal Dec(string name) =>
        decimal.TryParse(Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : throw new Refused("Missing or bad number: " + name, 400);

    public bool Bool(string name) => bool.TryParse(Str(name), out var b) && b;

    public Guid Guid(string name) => System.Guid.TryParse(Str(name), out var g) ? g : throw new Refused("Missing or bad id: " + name, 400);

    /// <summary>An enum by number or by its name in the 004/001 enum.</summary>
    public T? Enum<T>(string name) where T : struct, System.Enum
    {
        var s = Str(name);
        if (string.IsNullOrEmpty(s)) return null;
        if (System.Enum.TryParse<T>(s, true, out var v)) return v;
        throw new Refused($"Unknown {typeof(T).Name}: {s}", 400);
    }
}

public static class Api
{
    static async Task Reply(HttpContext ctx, int status, object body)
    {
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(body as string ?? JsonSerializer.Serialize(body, body?.GetType() ?? typeof(object), Json.Wire));
    }

    // ------------------------------------------------------------------ REST

    public static async Task Rest(HttpContext ctx, Machine m)
    {
        var parts = (ctx.Request.Path.Value ?? "").Trim('/').Split('/');
        int status = 200;
        string key, json;
        try
        {
            if (parts.Length != 3 || !parts[0].Equals("api", StringComparison.OrdinalIgnoreCase)) throw new Refused("Not found", 404);
            var controller = parts[1].ToLowerInvariant();
            key = controller + "/" + parts[2].ToLowerInvariant();
            var a = await Args.Read(ctx.Request);
            var token = (string)ctx.Request.Headers[SharedConstants.Authentication_Token];
            lock (m.Gate)
            {
                var s = key == "authentication/login" ? null : m.Find(token);
                object r = key switch
                {
                    "authentication/login" => m.LogIn(a.Str("userName"), a.Str("password"), ctx.Connection.RemoteIpAddress?.ToString()),
                    "authentication/verifyactivesession" => s != null,
                    "security/logout" => m.LogOut(token),
                    "notificationeventssubscription/unsubscribe" => s != null && Subscribe(s, false),
                    _ when s == null => throw new NoSession(),
                    "notificationeventssubscription/subscribe" => Subscribe(s, true),
                    "account/newtemporaldebitaccount" => m.NewTemporalDebitAccount(s, a.Str("customerId"), a.Dec("money")),
                    "account/depositdebitaccount" => m.DepositDebitAccount(s, a.Str("code"), a.Dec("money")),
                    "account/newcreditaccount" => m.NewCreditAccount(a.Guid("id"), a.Str("alias"), a.Str("subAlias"), a.Str("customerId"),
                                                                     a.Str("creditLimit") == null ? 0 : a.Dec("creditLimit")),
                    "account/paycreditaccount" => m.PayCreditAccount(s, a.Guid("id"), a.Bool("closeAccount")),
                    "account/queryaccounts" => m.QueryAccounts(a.Enum<AccountState>("state"), a.Bool("allAccounts"), a.Enum<AccountType>("accountType")),
                    "account/getvenueareas" => m.VenueAreas(false),
                    "account/getaccountswithproblems" => m.VenueAreas(true),
                    "configuration/getaccountsconfiguration" => m.D.AccountsConfiguration,
                    "configuration/getshortcutspurchases" => m.Shortcuts(),
                    "configuration/getdefaultcreditlimit" => m.D.AccountsConfiguration.CreditAccountsDefaultCreditLimit,
                    "configuration/getcurrentculture" => m.D.Culture,
                    "configuration/getpointofsalemode" => m.D.PointOfSaleMode,
                    "report/querysalesreportbycashier" => m.SalesReport(Range(a), false, null),
                    "report/querysalesreportbycashierdaily" => m.SalesReport(Range(a), true, null),
                    "report/querysalesreportbycurrentcashierdaily" => m.SalesReport(Range(a), true, s),
                    "report/queryplaysbyaccount" => m.PlaysOf(a.Guid("accountId")),
                    "notifications/getsystemmessageinfos" => m.Messages(a.Enum<SystemMessageType>("systemMessageType")),
                    "jukeboxcontrol/volumeup" or "jukeboxcontrol/volumedown" or "jukeboxcontrol/mute" or "jukeboxcontrol/play"
                        or "jukeboxcontrol/pause" or "jukeboxcontrol/stop" or "jukeboxcontrol/stopall" or "jukeboxcontrol/setcredits"
                        or "jukeboxcontrol/opencontrolpanel" => m.Control(s, ControlAction(parts[2])),
                    _ => throw new Refused("Not found", 404)
                };
                json = JsonSerializer.Serialize(r, r.GetType(), Json.Wire);
            }
        }
        catch (Refused e)
        {
            status = e is NoSession ? 409 : e.Status == 404 ? 404 : 500;
            json = JsonSerializer.Serialize(new { e.Message });
        }
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {status}");
        await Reply(ctx, status, json);
    }

    static bool Subscribe(Session s, bool on)
    {
        s.Subscribed = on;
        return true;
    }

    static ReportDateRange Range(Args a) => a.Enum<ReportDateRange>("reportDateRange") ?? ReportDateRange.Today;

    static readonly string[] Actions = { "VolumeUp", "VolumeDown", "Mute", "Play", "Pause", "Stop", "StopAll", "SetCredits", "OpenControlPanel" };
    static string ControlAction(string action) => Actions.First(x => x.Equals(action, StringComparison.OrdinalIgnoreCase));

    // ------------------------------------------------------------------ control endpoint (plain http, local)

    public static async Task Control(HttpContext ctx, Machine m, Hub hub)
    {
        var path = (ctx.Request.Path.Value ?? "").Trim('/').ToLowerInvariant();
        try
        {
            var a = await Args.Read(ctx.Request);
            object r;
            lock (m.Gate)
            {
                r = path switch
                {
                    "state" => State(m, hub),
                    "play" => m.Play(a.Str("code"), a.Str("title")),
                    "close" => m.CloseAtMachine(a.Str("code")),
                    "pos-mode" => Done(() => m.SetPointOfSaleMode(a.Enum<PointOfSaleMode>("mode") ?? throw new Refused("mode is required", 400))),
                    "prices" => Done(() => m.SetPrices(a.Body.TryGetValue("prices", out var p) ? p.Deserialize<List<decimal>>() : null)),
                    "message" => Done(() => m.RaiseMessage(new SystemMessageInfo
                    {
                        Type = a.Enum<SystemMessageType>("type") ?? SystemMessageType.Notification,
                        Category = a.Enum<SystemMessageCategory>("category") ?? SystemMessageCategory.Information,
                        Description = a.Enum<SystemMessageDescription>("description") ?? SystemMessageDescription.None,
                        Message = a.Str("message") ?? ""
                    })),
                    "message/clear" => new { Removed = m.ClearMessages(a.Enum<SystemMessageType>("type")) },
                    "clock" => Done(() => { m.ClockOffset += TimeSpan.FromMinutes((double)a.Dec("minutes")); m.Sweep(); }),
                    "sessions/expire" => new { Ended = m.Sessions.Where(s => s.EndedAt == null).Select(s => { m.End(s, "expired"); return s.Token; }).ToList() },
                    _ => throw new Refused("Not found", 404)
                };
                r = JsonSerializer.Serialize(r, r.GetType(), Json.Dump);
            }
            await Reply(ctx, 200, r);
        }
        catch (Refused e) { await Reply(ctx, e.Status, JsonSerializer.Serialize(new { e.Message })); }
    }

    static object Done(Action action)
    {
        action();
        return new { Ok = true };
    }

    static object State(Machine m, Hub hub) => new
    {
        Machine = new { Name = m.D.MachineName, m.D.CoreSerial, m.D.Culture, m.D.PointOfSaleMode, Now = m.Now, m.ClockOffset },
        Jukebox = new { m.Volume, m.Muted, m.Playback, m.Queue, m.ControlLog },
        Discovery = new { m.HellosAnswered, m.Confirmations },
        Sessions = m.Sessions,
        Logouts = m.Sessions.Where(s => s.EndReason == "logout").Select(s => new { s.UserName, s.Token, s.EndedAt }),
        HubConnections = hub.Conns.Values.Select(c => new { c.Id, c.Transport, c.Started, Open = c.Active > 0 }),
        Accounts = m.Accounts.Select(m.Snap),
        m.Sales,
        m.Plays,
        m.D.PredefinedPrices,
        m.D.SystemMessages
    };
}
