// Stands in for a jukebox machine (not the real one): the machine's state, kept in memory and loaded
// from the plain data file, and every operation the cashier app (REST) or the machine itself (control
// endpoint) can perform on it. Callers hold Machine.Gate while they call in; each change pushes the
// hub event the app's screens listen to.
using System.Globalization;
using BRARETEC.Foundation.SystemMessage;
using BRARETEC.SharedCashier.PortableTypes;
using BRARETEC.SharedCashier.PortableTypes.Events;
using BRARETEC.SharedCashier.PortableTypes.Range;
using BRARETEC.SharedCashier.PortableTypes.Security;

namespace JukeboxStandIn;

// The data file (fields; read with Json.Dump) and what the machine records.
public class DataFile
{
    public string MachineName, Culture;
    public int CoreSerial, NotUsedMinutes, UnpaidMinutes, SessionIdleMinutes, Volume;
    public PointOfSaleMode PointOfSaleMode;
    public decimal CreditPrice;
    public List<UserData> Users = new();
    public List<AreaData> VenueAreas = new();
    public List<decimal> PredefinedPrices = new();
    public AccountsConfigurationInfo AccountsConfiguration = new();
    public List<TitleData> Titles = new();
    public List<SystemMessageInfo> SystemMessages = new();
}

public class UserData { public Guid Id; public string UserName, Password, Name; public SecurityPolicies Policies; }
public class AreaData { public string AreaName, SingularPlaceName, PluralPlaceName, AreaIcon; public int Places; }
public class TitleData { public int Number, Credits; public string Title, Artist, AlbumName, MediaType; }

/// <summary>An account as the app sees it (AccountInfo) plus what only the machine tracks.</summary>
public class Acct { public AccountInfo I; public DateTime LastUse; public DateTime? UnpaidSince; }

public class Sale
{
    public DateTime Date; public Guid UserId, AccountId; public string Cashier, Kind, Code, Area, Place;
    public int Ordinal; public decimal Amount; public AccountType AccountType;
}

public class Session
{
    public string Token, UserName, From, EndReason; public Guid UserId; public bool Subscribed;
    public DateTime LoggedInAt, LastSeen; public DateTime? EndedAt;
}

public class ControlEntry { public DateTime At; public string Action, UserName; public bool Result; }

/// <summary>A business rule refused the request (REST: 500; control endpoint: Status).</summary>
public class Refused : Exception
{
    public int Status;
    public Refused(string message, int status = 409) : base(message) { Status = status; }
}

public class NoSession : Refused
{
    public NoSession() : base("Unknown or ended session") { }
}

public sealed class Machine
{
    public readonly object Gate = new();
    public DataFile D;
    public Action<string, object> Push = (m, p) => { };
    public TimeSpan ClockOffset;
    public readonly List<Acct> Accounts = new();
    public readonly List<Sale> Sales = new();
    public readonly List<PlayRow> Plays = new();
    public readonly List<Session> Sessions = new();
    public readonly List<ControlEntry> ControlLog = new();
    public readonly List<string> Queue = new();
    public int Volume, HellosAnswered, Confirmations;
    public bool Muted;
    public string Playback = "Stopped";
    public const int MaxVolume = 100, VolumeStep = 5;
    int prepaidOrdinal;

    public Machine(DataFile d)
    {
        D = d;
        Volume = Math.Clamp(d.Volume, 0, MaxVolume);
        foreach (var a in d.VenueAreas)
            for (int p = 1; p <= a.Places; p++)
                NewSlot(a, p);
    }

    public DateTime Now
    {
        get
        {
            var t = DateTime.Now + ClockOffset;
            return new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Unspecified);
        }
    }

    AccountsConfigurationInfo Cfg => D.AccountsConfiguration;

    // ---------------------------------------------------------------- sessions

    public AuthenticationResultInfo LogIn(string userName, string password, string from)
    {
        var u = D.Users.FirstOrDefault(x => string.Equals(x.UserName, userName ?? "", StringComparison.OrdinalIgnoreCase));
        if (u == null) return new AuthenticationResultInfo { Status = AuthenticationStatus.InvalidUserName };
        if (u.Password != (password ?? "")) return new AuthenticationResultInfo { Status = AuthenticationStatus.InvalidCredentials };
        var s = new Session
        {
            Token = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16)),
            UserId = u.Id, UserName = u.UserName, From = from, LoggedInAt = DateTime.Now, LastSeen = DateTime.Now
        };
        Sessions.Add(s);
        return new AuthenticationResultInfo
        {
            Status = AuthenticationStatus.Authenticated, UserId = u.Id, AuthorizedPolicies = u.Policies, AuthenticationToken = s.Token
        };
    }

    /// <summary>The live session of a token (idle time counts on the real clock), or null.</summary>
    public Session Find(string token, bool touch = true)
    {
        var s = string.IsNullOrEmpty(token) ? null : Sessions.FirstOrDefault(x => x.Token == token);
        if (s == null || s.EndedAt != null) return null;
        if (D.SessionIdleMinutes > 0 && DateTime.Now - s.LastSeen > TimeSpan.FromMinutes(D.SessionIdleMinutes))
        {
            End(s, "expired");
            return null;
        }
        if (touch) s.LastSeen = DateTime.Now;
        return s;
    }

    public void End(Session s, string reason)
    {
        s.EndedAt = DateTime.Now;
        s.EndReason = reason;
        s.Subscribed = false;
    }

    public bool LogOut(string token)
    {
        var s = Find(token, false);
        if (s == null) return false;
        End(s, "logout");
        return true;
    }

    string CashierName(Guid id) => D.Users.FirstOrDefault(u => u.Id == id)?.Name ?? "";

    // ---------------------------------------------------------------- accounts

    Acct NewSlot(AreaData a, int ordinal)
    {
        var now = Now;
        var x = new Acct
        {
            LastUse = now,
            I = new AccountInfo
            {
                Id = Guid.NewGuid(), Alias = a.AreaName + "|" + a.SingularPlaceName + "|" + ordinal, SubAlias = "", CustomerId = "",
                Code = "", State = AccountState.Available, Type = AccountType.PostPay, Permanency = AccountPermanency.Permanent,
                Area = a.AreaName, Place = a.SingularPlaceName, Ordinal = ordinal, CreationDate = now, LastModificationDate = now
            }
        };
        Accounts.Add(x);
        return x;
    }

    static bool IsLive(Acct a) => a.I.State == AccountState.Open || a.I.State == AccountState.NotPaid;

    string NewCode()
    {
        int digits = Math.Clamp(Cfg.JukeboxCodeDigits, 3, 9);
        int lo = (int)Math.Pow(10, digits - 1), hi = (int)Math.Pow(10, digits);
        while (true)
        {
            var c = Random.Shared.Next(lo, hi).ToString(CultureInfo.InvariantCulture);
            if (!Accounts.Any(a => a.I.Code == c && a.I.State != AccountState.Closed)) return c;
        }
    }

    /// <summary>Brings the computed fields up to date and returns the account as the app sees it.</summary>
    public AccountInfo Snap(Acct a)
    {
        var now = Now;
        a.I.NotUsedTimeSpan = IsLive(a) ? Secs(now - a.LastUse) : TimeSpan.Zero;
        a.I.DelayPayTimeSpan = IsLive(a) && a.UnpaidSince != null ? Secs(now - a.UnpaidSince.Value) : TimeSpan.Zero;
        return a.I;
    }

    static TimeSpan Secs(TimeSpan t) => t < TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromSeconds(Math.Floor(t.TotalSeconds));

    AccountNotificationEventPayload Payload(Acct a) => new() { CoreSerial = D.CoreSerial, AccountInfo = Snap(a) };

    void Record(Session s, string kind, Acct a, decimal amount) => Sales.Add(new Sale
    {
        Date = Now, UserId = s?.UserId ?? Guid.Empty, Cashier = s == null ? "" : CashierName(s.UserId), Kind = kind,
        AccountId = a.I.Id, Code = a.I.Code, Area = a.I.Area ?? "", Place = a.I.Place ?? "", Ordinal = a.I.Ordinal,
        Amount = amount, AccountType = a.I.Type
    });

    public AccountInfo NewTemporalDebitAccount(Session s, string customerId, decimal money)
    {
        if (money <= 0) throw new Refused("The amount must be positive");
        var now = Now;
        var a = new Acct
        {
            LastUse = now,
            I = new AccountInfo
            {
                Id = Guid.NewGuid(), Alias = "", SubAlias = "", CustomerId = customerId ?? "", Code = NewCode(), State = AccountState.Open,
                Balance = money, Type = AccountType.PrePay, Permanency = AccountPermanency.Temporal, Area = "", Place = "",
                Ordinal = ++prepaidOrdinal, CreationDate = now, LastModificationDate = now
            }
        };
        Accounts.Add(a);
        Record(s, "Purchase", a, money);
        Push("NotifyAccountCreationEvent", Payload(a));
        return a.I;
    }

    public AccountInfo DepositDebitAccount(Session s, string code, decimal money)
    {
        if (money <= 0) throw new Refused("The amount must be positive");
        var a = Accounts.FirstOrDefault(x => x.I.Type == AccountType.PrePay && x.I.State == AccountState.Open && x.I.Code == code)
                ?? throw new Refused("No open prepaid account has code " + code);
        a.I.Balance += money;
        a.I.LastModificationDate = Now;
        Record(s, "Deposit", a, money);
        Push("NotifyAccountDepositEvent", Payload(a));
        return a.I;
    }

    public AccountInfo NewCreditAccount(Guid id, string alias, string subAlias, string customerId, decimal creditLimit)
    {
        var a = Accounts.FirstOrDefault(x => x.I.Id == id && x.I.State != AccountState.Closed && x.I.Type == AccountType.PostPay)
                ?? throw new Refused("No place has id " + id);
        if (a.I.State != AccountState.Available) throw new Refused("The place " + a.I.Alias + " already has an open account");
        var limit = creditLimit == 0 ? -Math.Abs(Cfg.CreditAccountsDefaultCreditLimit) : -Math.Abs(creditLimit);
        if (Cfg.CreditAccountsMaxCreditLimit > 0 && -limit > Cfg.CreditAccountsMaxCreditLimit)
            throw new Refused("The credit limit is above the maximum");
        var now = Now;
        a.I.State = AccountState.Open;
        a.I.Code = NewCode();
        a.I.Balance = 0;
        a.I.CreditLimit = limit;
        a.I.SubAlias = subAlias ?? "";
        a.I.CustomerId = customerId ?? "";
        a.I.Problem = AccountProblem.None;
        a.I.CreationDate = a.I.LastModificationDate = a.LastUse = now;
        a.UnpaidSince = null;
        Push("NotifyAccountCreationEvent", Payload(a));
        return a.I;
    }

    public AccountInfo PayCreditAccount(Session s, Guid id, bool close)
    {
        var a = Accounts.FirstOrDefault(x => x.I.Id == id && x.I.Type == AccountType.PostPay && IsLive(x))
                ?? throw new Refused("No open postpaid account has id " + id);
        var before = a.I.Problem;
        if (a.I.Balance < 0) Record(s, "Payment", a, -a.I.Balance);
        a.I.Balance = 0;
        a.UnpaidSince = null;
        a.I.LastModificationDate = Now;
        if (close) return Close(a).I;
        a.I.State = AccountState.Open;
        a.I.Problem = Problems(a);
        Push("NotifyAccountPaidEvent", Payload(a));
        if (a.I.Problem != before) PushProblems();
        return a.I;
    }

    /// <summary>Closes a settled account; a place gets a fresh free slot with the same alias.</summary>
    Acct Close(Acct a)
    {
        bool hadProblem = a.I.Problem != AccountProblem.None;
        a.I.State = AccountState.Closed;
        a.I.Problem = AccountProblem.None;
        a.I.LastModificationDate = Now;
        if (a.I.Type == AccountType.PostPay) Push("NotifyAccountPaidEvent", Payload(a));
        Push("NotifyAccountClosedEvent", Payload(a));
        if (a.I.Type == AccountType.PostPay)
        {
            var area = D.VenueAreas.First(x => x.AreaName == a.I.Area);
            Push("NotifyVirtualAccountCreationEvent", Payload(NewSlot(area, a.I.Ordinal)));
        }
        if (hadProblem) PushProblems();
        return a;
    }

    public List<AccountInfo> QueryAccounts(AccountState? state, bool all, AccountType? type) =>
        Accounts.Where(a => (all || state == null || a.I.State == state) && (type == null || a.I.Type == type))
                .OrderByDescending(a => a.I.CreationDate).Select(Snap).ToList();

    public List<VenueAreaInfo> VenueAreas(bool problemsOnly) => D.VenueAreas.Select((area, i) =>
    {
        var list = Accounts.Where(a => a.I.Type == AccountType.PostPay && a.I.State != AccountState.Closed && a.I.Area == area.AreaName
                                       && (!problemsOnly || (IsLive(a) && a.I.Problem != AccountProblem.None)))
                           .OrderBy(a => a.I.Ordinal).Select(Snap).ToList();
        return new VenueAreaInfo
        {
            AreaName = area.AreaName, SingularPlaceName = area.SingularPlaceName, PluralPlaceName = area.PluralPlaceName,
            AreaIcon = area.AreaIcon, Ordinal = i + 1, PlaceCount = list.Count, Accounts = list
        };
    }).ToList();

    void PushProblems() => Push("NotifyAccountsWithProblemsEvent",
        new AccountsWithProblemsEventPayload { CoreSerial = D.CoreSerial, AcountsWithProblems = VenueAreas(true) });

    AccountProblem Problems(Acct a)
    {
        if (!IsLive(a)) return AccountProblem.None;
        var now = Now;
        var p = AccountProblem.None;
        var expiry = a.I.Permanency == AccountPermanency.Temporal ? Cfg.TemporalAccountsExpirationPeriod : Cfg.PermanentAccountsExpirationPeriod;
        if (expiry > TimeSpan.Zero && now - a.I.CreationDate >= expiry) p |= AccountProblem.Expired;
        if (a.UnpaidSince != null && D.UnpaidMinutes > 0 && now - a.UnpaidSince.Value >= TimeSpan.FromMinutes(D.UnpaidMinutes)) p |= AccountProblem.UnPaid;
        if (D.NotUsedMinutes > 0 && now - a.LastUse >= TimeSpan.FromMinutes(D.NotUsedMinutes)) p |= AccountProblem.NotUsed;
        if (a.I.CreditLimit < 0 && a.I.Balance < a.I.CreditLimit) p |= AccountProblem.CreditLimitExceeded;
        return p;
    }

    /// <summary>Re-evaluates the time-based problems; pushes the problem list when a place account changed.</summary>
    public void Sweep()
    {
        bool changed = false;
        foreach (var a in Accounts.Where(IsLive))
        {
            var p = Problems(a);
            if (p == a.I.Problem) continue;
            a.I.Problem = p;
            changed |= a.I.Type == AccountType.PostPay;
        }
        if (changed) PushProblems();
    }

    // ---------------------------------------------------------------- what happens at the machine

    public object Play(string code, string title)
    {
        var a = Accounts.FirstOrDefault(x => IsLive(x) && x.I.Code == code) ?? throw new Refused("No open account has code " + code, 404);
        var t = D.Titles.FirstOrDefault(x => x.Number.ToString(CultureInfo.InvariantCulture) == title || string.Equals(x.Title, title, StringComparison.OrdinalIgnoreCase))
                ?? throw new Refused("No title " + title, 404);
        if (a.I.State == AccountState.NotPaid) throw new Refused("The account is on hold until it is paid");
        var before = a.I.Problem;
        a.I.Problem = Problems(a);
        if (a.I.Problem.HasFlag(AccountProblem.Expired)) throw new Refused("The account has expired");
        var price = t.Credits * D.CreditPrice;
        if (a.I.Type == AccountType.PrePay && a.I.Balance < price) throw new Refused("Insufficient balance");
        if (a.I.Type == AccountType.PostPay && a.I.CreditLimit < 0 && a.I.Balance < a.I.CreditLimit) throw new Refused("Credit limit exceeded");
        var now = Now;
        a.I.Balance -= price;
        a.I.LastModificationDate = a.LastUse = now;
        if (a.I.Balance < 0 && a.UnpaidSince == null) a.UnpaidSince = now;
        var play = new PlayRow
        {
            AccountId = a.I.Id, Timestamp = now, ConsumedCredits = t.Credits, PaidMoney = price, MediaType = t.MediaType ?? "",
            Title = t.Title ?? "", AlbumName = t.AlbumName ?? "", Artist = t.Artist ?? ""
        };
        Plays.Add(play);
        Queue.Add(t.Title);
        if (Playback == "Stopped") Playback = "Playing";
        a.I.Problem = Problems(a);
        Push("NotifyAccountWithdrawalEvent", Payload(a));
        if (a.I.Problem.HasFlag(AccountProblem.CreditLimitExceeded) && !before.HasFlag(AccountProblem.CreditLimitExceeded))
            Push("NotifyAccountOverdrawnEvent", Payload(a));
        Push("NotifyAccountMediaSelectionEvent", Payload(a));
        if (a.I.Problem != before && a.I.Type == AccountType.PostPay) PushProblems();
        return new { Account = a.I, Play = play };
    }

    /// <summary>A customer or operator closes an account at the machine: refused (put on hold) while it owes money.</summary>
    public AccountInfo CloseAtMachine(string code)
    {
        var a = Accounts.FirstOrDefault(x => IsLive(x) && x.I.Code == code) ?? throw new Refused("No open account has code " + code, 404);
        if (a.I.Type == AccountType.PostPay && a.I.Balance < 0)
        {
            a.I.State = AccountState.NotPaid;
            a.I.LastModificationDate = Now;
            Push("NotifyAccountNoPaidEvent", Payload(a));
            return a.I;
        }
        return Close(a).I;
    }

    public void SetPointOfSaleMode(PointOfSaleMode mode)
    {
        D.PointOfSaleMode = mode;
        Push("NotifyConfigurationChangedEvent", new ConfigurationChangedEventPayload { CoreSerial = D.CoreSerial, ChangedParameters = ConfigurationParameter.PointOfSaleMode });
    }

    public void SetPrices(List<decimal> prices)
    {
        if (prices == null || prices.Any(p => p <= 0)) throw new Refused("Prices must be positive", 400);
        D.PredefinedPrices = prices;
        Push("NotifyConfigurationChangedEvent", new ConfigurationChangedEventPayload { CoreSerial = D.CoreSerial, ChangedParameters = ConfigurationParameter.PredefinedPrices });
    }

    public List<ShortcutPurchase> Shortcuts() => D.PredefinedPrices.Select(p => new ShortcutPurchase { Culture = D.Culture, Money = p }).ToList();

    public List<SystemMessageInfo> Messages(SystemMessageType? type) =>
        D.SystemMessages.Where(m => type == null || type == SystemMessageType.Notification || m.Type == type).ToList();

    /// <summary>The app reloads its message list on an insert event of type Notification, so every change is sent as one.</summary>
    public void RaiseMessage(SystemMessageInfo m)
    {
        D.SystemMessages.Add(m);
        Push("NotifySystemMessageInsertEvent", new SystemMessageInsertEventArgs
        {
            MessageFunction = SystemMessageFunction.Add, MessageType = SystemMessageType.Notification,
            MessageCategory = m.Category, MessageDescription = m.Description, Message = m.Message
        });
    }

    public int ClearMessages(SystemMessageType? type)
    {
        int n = D.SystemMessages.RemoveAll(m => type == null || m.Type == type);
        Push("NotifySystemMessageInsertEvent", new SystemMessageInsertEventArgs
        {
            MessageFunction = type == null ? SystemMessageFunction.RemoveAll : SystemMessageFunction.Remove,
            MessageType = SystemMessageType.Notification, MessageCategory = SystemMessageCategory.None
        });
        return n;
    }

    // ---------------------------------------------------------------- remote control

    public bool Control(Session s, string action)
    {
        bool r = true;
        switch (action)
        {
            case "VolumeUp": r = Volume < MaxVolume; Volume = Math.Min(MaxVolume, Volume + VolumeStep); Muted = false; break;
            case "VolumeDown": r = Volume > 0; Volume = Math.Max(0, Volume - VolumeStep); break;
            case "Mute": Muted = !Muted; break;
            case "Play": Playback = "Playing"; break;
            case "Pause": r = Playback == "Playing"; if (r) Playback = "Paused"; break;
            case "Stop": Playback = "Stopped"; if (Queue.Count > 0) Queue.RemoveAt(0); break;
            case "StopAll": Playback = "Stopped"; Queue.Clear(); break;
            case "SetCredits": case "OpenControlPanel": break;
            default: return false;
        }
        ControlLog.Add(new ControlEntry { At = Now, Action = action, UserName = s?.UserName, Result = r });
        return r;
    }

    // ---------------------------------------------------------------- reports

    public DateRange Range(ReportDateRange r)
    {
        var today = Now.Date;
        DayOfWeek first;
        try { first = new CultureInfo(D.Culture).DateTimeFormat.FirstDayOfWeek; } catch (CultureNotFoundException) { first = DayOfWeek.Monday; }
        var week = today.AddDays(-(((int)today.DayOfWeek - (int)first + 7) % 7));
        var month = new DateTime(today.Year, today.Month, 1);
        var mid = month.AddDays(15);
        (DateTime from, DateTime to) = r switch
        {
            ReportDateRange.Yesterday => (today.AddDays(-1), today.AddDays(-1)),
            ReportDateRange.CurrentWeek => (week, week.AddDays(6)),
            ReportDateRange.LastWeek => (week.AddDays(-7), week.AddDays(-1)),
            ReportDateRange.CurrentFortnight => today < mid ? (month, mid.AddDays(-1)) : (mid, month.AddMonths(1).AddDays(-1)),
            ReportDateRange.LastFortnight => today < mid ? (month.AddMonths(-1).AddDays(15), month.AddDays(-1)) : (month, mid.AddDays(-1)),
            ReportDateRange.CurrentMonth => (month, month.AddMonths(1).AddDays(-1)),
            ReportDateRange.LastMonth => (month.AddMonths(-1), month.AddDays(-1)),
            _ => (today, today)
        };
        return new DateRange { DateFrom = from, DateTo = to.AddDays(1).AddSeconds(-1) };
    }

    public ReportByDateRangeInfo<IEnumerable<SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>>> SalesReport(ReportDateRange r, bool daily, Session only)
    {
        var range = Range(r);
        var sales = Sales.Where(x => x.Date >= range.DateFrom && x.Date <= range.DateTo && (only == null || x.UserId == only.UserId)).ToList();
        var cashiers = sales.Select(x => x.UserId).Distinct().ToList();
        if (only != null && !cashiers.Contains(only.UserId)) cashiers.Add(only.UserId);
        var result = cashiers.Select(id =>
        {
            var mine = sales.Where(x => x.UserId == id).OrderBy(x => x.Date).ToList();
            var elements = daily
                ? mine.GroupBy(x => x.Date.Date).Select(g => new DetailedSalesReportByCashierInfo { Date = g.Key, Code = "", Area = "", Place = "", Ammount = g.Sum(x => x.Amount) })
                : mine.Select(x => new DetailedSalesReportByCashierInfo
                  {
                      Date = x.Date, Code = x.Code, Area = x.Area, Place = x.Place, Ordinal = x.Ordinal, Ammount = x.Amount, AccountType = x.AccountType
                  });
            return new SalesReportByCashierInfo<DetailedSalesReportByCashierInfo>
            {
                UserId = id, Cashier = CashierName(id), Total = mine.Sum(x => x.Amount), Elements = elements.ToList()
            };
        }).OrderBy(c => c.Cashier).ToList();
        return new() { Result = result, DateRange = range };
    }

    public List<PlayRow> PlaysOf(Guid accountId) => Plays.Where(p => p.AccountId == accountId).OrderBy(p => p.Timestamp).ToList();
}
