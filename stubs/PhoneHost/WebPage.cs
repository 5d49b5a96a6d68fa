// The phone's web view: a page of the club server (an address that starts with the app's host) is loaded with the
// cookies the app gave the web view and read as its text lines and its form's buttons; tapping a button submits
// the form and the answer is the page shown. An address elsewhere is not loaded (the screen shows the address).
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace PhoneHost;

sealed class WebPage
{
    const RegexOptions Html = RegexOptions.Singleline | RegexOptions.IgnoreCase;
    static readonly ConditionalWeakTable<WebView, WebPage> Shown = new();

    string source;      // the web view's Source that the page was loaded for
    Uri address;        // the page's own address (its form posts there unless it names an action)
    string form = "";   // the page's form (attributes, then content)

    public List<string> Lines { get; private set; } = new();
    public List<string> Buttons { get; private set; } = new();

    /// <summary>The page the web view shows: loaded when its Source is a club server page not loaded yet; null for another address.</summary>
    public static WebPage Of(WebView web)
    {
        if (web.Source is not UrlWebViewSource { Url: { } url } || !url.StartsWith(CLUBAPP.Helpers.GlobalSetting.HostId + "/", StringComparison.OrdinalIgnoreCase))
            return null;
        if (Shown.TryGetValue(web, out var page) && page.source == url) return page;
        page = new WebPage { source = url };
        page.Load(web, new HttpRequestMessage(HttpMethod.Get, url));
        Shown.AddOrUpdate(web, page);
        return page;
    }

    /// <summary>Submits the form (its fields and the button tapped) by POST; the answer is the page shown.</summary>
    public void Submit(WebView web, string button)
    {
        var parts = Regex.Match(form, "^([^>]*)>(.*)$", Html);
        var fields = new List<KeyValuePair<string, string>>();
        foreach (Match m in Regex.Matches(parts.Groups[2].Value, "<(input|textarea|button)([^>]*)>(?:(.*?)</\\1>)?", Html))
        {
            var (name, value) = (Attr(m.Groups[2].Value, "name"), Attr(m.Groups[2].Value, "value") ?? Text(m.Groups[3].Value));
            var pressed = m.Groups[1].Value.ToLowerInvariant() == "button" || Attr(m.Groups[2].Value, "type") == "submit";
            if (name != null && (!pressed || Text(m.Groups[3].Value) == button || value == button))
                fields.Add(new(name, value));
        }
        var action = Attr(parts.Groups[1].Value, "action");
        Load(web, new HttpRequestMessage(HttpMethod.Post, string.IsNullOrEmpty(action) ? address : new Uri(address, action)) { Content = new FormUrlEncodedContent(fields) });
    }

    void Load(WebView web, HttpRequestMessage request)
    {
        using var client = new HttpClient(new HttpClientHandler { CookieContainer = web.Cookies ?? new CookieContainer() }) { Timeout = TimeSpan.FromSeconds(30) };
        try
        {
            using var response = client.Send(request);
            address = response.RequestMessage.RequestUri;
            var html = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
            form = Regex.Match(html, "<form(.*?)</form>", Html).Groups[1].Value;
            Buttons = Regex.Matches(form, "<button[^>]*>(.*?)</button>", Html).Select(m => Text(m.Groups[1].Value)).ToList();
            var text = Regex.Replace(html, "<head.*?</head>|<button.*?</button>|<textarea.*?</textarea>", "", Html);
            text = Text(Regex.Replace(text, "<(br|/p|/h[1-6]|/li|/tr|/div|/form)[^>]*>", "\n", Html));
            Lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            if (!response.IsSuccessStatusCode) Lines.Insert(0, $"({(int)response.StatusCode} {response.ReasonPhrase})");
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
        {
            (form, Buttons, Lines) = ("", new(), new() { "(the page did not load: " + e.Message + ")" });
        }
    }

    static string Attr(string attributes, string name) =>
        Regex.Match(attributes, "\\b" + name + "\\s*=\\s*\"([^\"]*)\"", Html) is { Success: true } m ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;

    static string Text(string html) => WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", "")).Trim();
}
