// Stand-in for the club's back-end server: the sign-in area (login, password reset and change, the calls made at start and logout).
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// /api/login/* and the /api/club calls the app makes around signing in. Seed section "signin":
/// { "contacts": [ClubContact], "versions": [AppVersion] }.
/// </summary>
public class SignIn
{
    static readonly TimeSpan OtpLifetime = TimeSpan.FromMinutes(10);

    readonly ClubData data;
    public List<ClubContact> Contacts { get; }
    public List<AppVersion> Versions { get; }
    /// <summary>CreateLog entries (the app logs each sign-out).</summary>
    public List<LogEntry> Logs { get; } = new();
    /// <summary>Devices registered for push notifications.</summary>
    public List<AudienceRegister> Registrations { get; } = new();
    /// <summary>The OTP last issued to each member, with its expiry.</summary>
    public Dictionary<Member, (string Otp, DateTime Expires)> Otps { get; } = new();
    /// <summary>Each sign-in's device session id and its member, oldest first (the login cookie "chs.rm.mod" carries the id).</summary>
    public List<(string Id, Member Member)> Sessions { get; } = new();

    public SignIn(ClubData data)
    {
        this.data = data;
        var seed = data.Section<SignInSeed>("signin") ?? new SignInSeed();
        Contacts = seed.Contacts ?? new();
        Versions = seed.Versions ?? new();
    }

    public static void Map(WebApplication app)
    {
        app.MapPost("/api/login/Login", (SignIn s, JsonObject a, HttpResponse r) => s.Login(a.Str("userid"), a.Str("pwd"), r));
        app.MapPost("/api/login/ForgotPasswordService", (SignIn s, JsonObject a) => s.ForgotPassword(a.Str("mcode"), a.Str("email"), a.Str("mobile")));
        app.MapPost("/api/login/ApiForgotChangePassword", (SignIn s, JsonObject a) => s.ResetPassword(a.Str("userid"), a.Str("otp"), a.Str("newpass")));
        app.MapPost("/api/login/ApiChangePassword", (SignIn s, JsonObject a) => s.ChangePassword(a.Str("userid"), a.Str("oldpass"), a.Str("newpass")));
        app.MapPost("/api/club/CreateLog", (SignIn s, JsonObject a) => s.CreateLog(a.Str("sessionid")));
        app.MapPost("/api/club/RegisterNotificationDetails", (SignIn s, JsonObject a) => s.Register(a.Obj<AudienceRegister>("ar")));
        app.MapPost("/api/club/GetClubContacts", (SignIn s) => s.GetContacts());
        app.MapPost("/api/club/GetLatestVersion", (SignIn s, JsonObject a) => s.GetLatestVersion(a.Str("storename")));
        app.MapPost("/api/club/CheckUserStatus", (SignIn s, JsonObject a) => s.CheckUserStatus(a.Str("mcode")));
        app.MapPost("/api/club/GetSmartBal", (SignIn s, JsonObject a) => s.GetSmartBal(a.Str("cardcode")));
    }

    /// <summary>The member signed in on the device whose login cookie the request carries (the app's web views send it), or null.</summary>
    public Member MemberOf(HttpRequest r)
    {
        var id = r.Cookies["chs.rm.mod"]?.Split('=', 2) is [_, var session] ? session : null;
        lock (data.Sync)
            return Sessions.LastOrDefault(x => x.Id == id).Member;
    }

    static bool IsActive(Member m) => string.Equals(m.Status, "Active", StringComparison.OrdinalIgnoreCase);

    public IResult Login(string userid, string pwd, HttpResponse response)
    {
        lock (data.Sync)
        {
            var m = data.FindMember(userid);
            if (m == null || m.Password != pwd)
                return Results.Json(new { status = "1", msg = "Invalid Credentials" });
            if (!IsActive(m))
                return Results.Json(new { status = "2", msg = "Account is not active" });
            var session = Guid.NewGuid().ToString("N");
            Sessions.Add((session, m));
            // Written as is: Cookies.Append would escape the '=' the app splits the value on.
            response.Headers.Append("Set-Cookie", "chs.rm.mod=DeviceId=" + session + "; path=/; httponly");
            return Results.Json(new
            {
                status = "0",
                msg = "Login successful",
                Userid = m.UserId,
                UserName = m.Name,
                Cellno = m.Mobile,
                Email = m.Email,
                CurentStatus = m.Status,
                ProfileImage = m.ProfileImage ?? "",
                MCode = m.MCode,
                CardCode = m.CardCode,
                Relation = m.Relation,
            });
        }
    }

    public IResult ForgotPassword(string mcode, string email, string mobile)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null)
                return Results.Json(new { status = "1", msg = "Membership code not found" });
            if (!string.Equals(m.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase) || m.Mobile != mobile?.Trim())
                return Results.Json(new { status = "1", msg = "Email id or mobile no. does not match our records" });
            var otp = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            Otps[m] = (otp, DateTime.Now + OtpLifetime);
            var text = $"{otp} is your OTP to reset your club app password.";
            data.Send(m.Mobile, text);
            data.Send(m.Email, text);
            return Results.Json(new { status = "0", msg = "OTP has been sent to your registered mobile no. and email id", Otp = otp });
        }
    }

    public IResult ResetPassword(string userid, string otp, string newpass)
    {
        lock (data.Sync)
        {
            var m = data.FindMember(userid);
            if (m == null)
                return Results.Json(new { status = "1", msg = "Member not found" });
            if (!Otps.TryGetValue(m, out var issued) || issued.Otp != otp?.Trim() || issued.Expires < DateTime.Now)
                return Results.Json(new { status = "1", msg = "Invalid or expired OTP" });
            if (string.IsNullOrEmpty(newpass))
                return Results.Json(new { status = "1", msg = "New password is required" });
            m.Password = newpass;
            Otps.Remove(m);
            return Results.Json(new { status = "0", msg = "Password changed successfully" });
        }
    }

    public IResult ChangePassword(string userid, string oldpass, string newpass)
    {
        lock (data.Sync)
        {
            var m = data.FindMember(userid);
            if (m == null || m.Password != oldpass)
                return Results.Json(new { status = "1", msg = "Invalid current password" });
            if (string.IsNullOrEmpty(newpass))
                return Results.Json(new { status = "1", msg = "New password is required" });
            m.Password = newpass;
            return Results.Json(new { status = "0", msg = "Password changed successfully" });
        }
    }

    public IResult CreateLog(string sessionid)
    {
        lock (data.Sync)
            Logs.Add(new LogEntry { SessionId = sessionid, At = DateTime.Now });
        return Results.Ok();
    }

    public IResult Register(AudienceRegister ar)
    {
        if (ar == null)
            return Results.BadRequest();
        lock (data.Sync)
        {
            // One registration per device token and member: a new one replaces the old.
            Registrations.RemoveAll(r => !string.IsNullOrEmpty(ar.RegId) && r.RegId == ar.RegId && r.AudienceCode == ar.AudienceCode);
            Registrations.Add(ar);
        }
        return Results.Ok();
    }

    public IResult GetContacts()
    {
        lock (data.Sync)
            return Results.Json(Contacts.ToList());
    }

    public IResult GetLatestVersion(string storename)
    {
        lock (data.Sync)
        {
            var v = Versions.FirstOrDefault(x => string.Equals(x.StoreName, storename?.Trim(), StringComparison.OrdinalIgnoreCase));
            return v == null ? Results.NotFound() : Results.Json(v);
        }
    }

    public IResult CheckUserStatus(string mcode)
    {
        lock (data.Sync)
        {
            var m = data.FindMemberByCode(mcode);
            if (m == null)
                return Results.Json(new KeyDesc("1", "Member not found"));
            return Results.Json(IsActive(m) ? new KeyDesc("0", m.Status) : new KeyDesc("1", m.Status));
        }
    }

    public IResult GetSmartBal(string cardcode)
    {
        lock (data.Sync)
        {
            var c = data.FindCard(cardcode);
            if (c == null)
                return Results.Json(new KeyDesc("1", "0.00"));
            return Results.Json(new KeyDesc("0", c.Balance.ToString("0.00", CultureInfo.InvariantCulture)));
        }
    }
}

public class SignInSeed
{
    public List<ClubContact> Contacts { get; set; }
    public List<AppVersion> Versions { get; set; }
}

public class ClubContact
{
    public string ContactType { get; set; }
    public string DepartMent { get; set; }
    public string PersonName { get; set; }
    public string ContactNo1 { get; set; }
}

public class AppVersion
{
    public string StoreName { get; set; }
    public string VersionNo { get; set; }
}

public class AudienceRegister
{
    public string RegId { get; set; }
    public string AudienceCode { get; set; }
    public string DevicePlatform { get; set; }
    public string PrimaryTag { get; set; }
}

public class LogEntry
{
    public string SessionId { get; set; }
    public DateTime At { get; set; }
}
