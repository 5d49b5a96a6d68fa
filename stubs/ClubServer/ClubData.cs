// Stand-in for the club's back-end server: the data it holds, loaded from seed.json at start and kept in memory while it runs.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ClubServer;

/// <summary>
/// The data every area shares (members, their cards, the messages the club sends) and the seed,
/// from which each area takes its own section. Handlers lock Sync while they read or change data.
/// </summary>
public class ClubData
{
    public static readonly JsonSerializerOptions Json = new() { PropertyNameCaseInsensitive = true };

    public readonly object Sync = new();
    public JsonObject Seed { get; private set; }
    public List<Member> Members { get; private set; }
    public List<Card> Cards { get; private set; }
    /// <summary>SMS and e-mail the club sends (OTPs); also printed, as the delivery stand-in.</summary>
    public List<OutMessage> Outbox { get; } = new();

    public static ClubData Load(string seedPath)
    {
        var data = new ClubData { Seed = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject() };
        data.Members = data.Section<List<Member>>("members") ?? new();
        data.Cards = data.Section<List<Card>>("cards") ?? new();
        return data;
    }

    /// <summary>The seed's top-level section name, read as T (null when the seed has none).</summary>
    public T Section<T>(string name) => Seed[name] is JsonNode node ? node.Deserialize<T>(Json) : default;

    public Member FindMember(string userid) =>
        Members.FirstOrDefault(m => string.Equals(m.UserId, userid?.Trim(), StringComparison.OrdinalIgnoreCase));

    public Member FindMemberByCode(string mcode) =>
        Members.FirstOrDefault(m => string.Equals(m.MCode, mcode?.Trim(), StringComparison.OrdinalIgnoreCase));

    public Card FindCard(string cardcode) =>
        Cards.FirstOrDefault(c => string.Equals(c.CardCode, cardcode?.Trim(), StringComparison.OrdinalIgnoreCase));

    public void Send(string to, string text)
    {
        Outbox.Add(new OutMessage { To = to, Text = text, At = DateTime.Now });
        Console.WriteLine($"MESSAGE to {to}: {text}");
    }
}

public class Member
{
    public string UserId { get; set; }
    public string Password { get; set; }
    public string Name { get; set; }
    public string MCode { get; set; }
    public string CardCode { get; set; }
    public string Relation { get; set; }
    public string Email { get; set; }
    public string Mobile { get; set; }
    public string Status { get; set; }
    public string ProfileImage { get; set; }
}

/// <summary>A smart card; its balance is what its ledger adds up to.</summary>
public class Card
{
    public string CardCode { get; set; }
    public string SubCode { get; set; }
    public string MCode { get; set; }
    public string Name { get; set; }
    public string Relation { get; set; }
    public List<CardEntry> Ledger { get; set; } = new();

    public double Balance => Ledger.Sum(e => e.CrAmount - e.DrAmount);
}

public class CardEntry
{
    public string TransDate { get; set; }
    public string TransNo { get; set; }
    public string Remarks { get; set; }
    public double DrAmount { get; set; }
    public double CrAmount { get; set; }
}

public class OutMessage
{
    public string To { get; set; }
    public string Text { get; set; }
    public DateTime At { get; set; }
}

/// <summary>The app posts each call's arguments as one JSON object keyed by parameter name.</summary>
public static class Args
{
    public static string Str(this JsonObject args, string name) => args?[name] switch
    {
        null => null,
        JsonValue v when v.TryGetValue(out string s) => s,
        JsonNode n => n.ToJsonString(),
    };

    public static int Int(this JsonObject args, string name) =>
        int.TryParse(args.Str(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;

    public static T Obj<T>(this JsonObject args, string name) => args?[name] is JsonNode n ? n.Deserialize<T>(ClubData.Json) : default;
}

/// <summary>The app's KeyDescDetails: most calls answer with a key and a description.</summary>
public record KeyDesc(string DataKey, string DataDet);
