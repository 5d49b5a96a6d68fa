// The phone's screen and the user's fingers: `screen` prints what is visible on the current page,
// the other commands find an element there (by text, x:Name, ClassId, AutomationId or placeholder)
// and act on it as a tap, typing or a pick would.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace PhoneHost;

/// <summary>One visible thing on the screen: what `screen` prints for it and the names it answers to.</summary>
sealed record Node(string Kind, Element Element, string Line, string[] Names, int Depth)
{
    public bool Printed { get; init; } = true;

    /// <summary>The text it shows (a label's or button's text), if any.</summary>
    public string Text { get; init; }
    public bool Matches(string what) => Names.Any(n => Alerts.Same(n, what));
}

public sealed partial class Phone
{
    static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);
    readonly ConditionalWeakTable<Element, Dictionary<object, Element>> rows = new();

    string Command(string verb, string rest)
    {
        if (verb == "screen") return RenderScreen();
        if (verb == "answer") return alerts.Answer(rest);
        if (verb is "push" or "scan")
            return verb == "push" ? AppHooks.Push(this, rest) : AppHooks.Scan(this, rest);
        if (alerts.IsOpen) return "an alert is open: " + alerts.Current;
        return verb switch
        {
            "tap" => Tap(rest),
            "type" => TypeText(rest),
            "pick" => Pick(rest),
            "row" => Row(rest),
            "menu" => Menu(rest),
            "back" => ((IWindow)Window).BackButtonClicked() ? null : "nothing to go back to",
            _ => $"unknown command '{verb}' (screen, tap, type, pick, row, menu, back, answer, push, scan, wait, quit)",
        };
    }

    // ---- screen ----

    string RenderScreen()
    {
        var page = Innermost(Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page);
        var text = new StringBuilder();
        text.Append("page ").Append(page.GetType().Name);
        if (!string.IsNullOrEmpty(page.Title)) text.Append(": ").Append(page.Title);
        text.AppendLine();
        foreach (var node in Walk())
            if (node.Printed) text.Append(' ', node.Depth * 2).AppendLine(node.Line);
        if (Window.Page is Shell shell && shell.FlyoutBehavior == FlyoutBehavior.Flyout && Window.Navigation.ModalStack.Count == 0)
        {
            var items = FlyoutItems(shell).Select(e => FlyoutText(e)).Where(t => !string.IsNullOrEmpty(t));
            text.AppendLine("menu: " + string.Join(" | ", items));
        }
        if (alerts.IsOpen) text.AppendLine(alerts.Current);
        return text.ToString().TrimEnd();
    }

    /// <summary>The visible elements of the current page, in tree order.</summary>
    List<Node> Walk()
    {
        var page = Innermost(Window.Navigation.ModalStack.LastOrDefault() ?? Window.Page);
        var nodes = new List<Node>();
        foreach (var item in page.ToolbarItems)
            nodes.Add(new Node("toolbar", item, "toolbar: " + item.Text, Names(item, item.Text), 0));
        // The navigation bar's own view, then the page.
        if ((Shell.GetTitleView(page) ?? NavigationPage.GetTitleView(page)) is { } titleView)
            Walk(titleView, 0, nodes);
        Walk(page, 0, nodes);
        return nodes;
    }

    /// <summary>The visible elements of the current page (on the app thread).</summary>
    internal IEnumerable<Element> Visible() => Walk().Select(n => n.Element).Distinct();

    void Walk(Element e, int depth, List<Node> nodes, bool printed = true)
    {
        // Only IsVisible decides what is on screen: nothing is laid out, so elements a phone would
        // show only after scrolling, or would clip away, are listed too.
        if (e is VisualElement { IsVisible: false }) return;
        var tappable = e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        void Add(string kind, string line, params string[] names) =>
            nodes.Add(new Node(kind, e, line, Names(e, names), depth) { Printed = printed, Text = names.FirstOrDefault(n => !string.IsNullOrWhiteSpace(n)) });

        switch (e)
        {
            case Label label:
                var text = LabelText(label);
                if (tappable) Add("tap", "link: " + text, text);
                else if (!string.IsNullOrWhiteSpace(text)) Add("label", "label: " + text, text);
                return;
            case Button button:
                Add("button", "button: " + button.Text?.Trim() + Disabled(button), button.Text);
                return;
            case ImageButton imageButton:
                Add("button", "imagebutton: " + (Name(imageButton) ?? SourceName(imageButton.Source)) + Disabled(imageButton), SourceName(imageButton.Source));
                return;
            case InputView input when input is Entry or Editor or SearchBar:
                var placeholder = (input as IPlaceholder)?.Placeholder;
                var kind = input is Editor ? "editor" : input is SearchBar ? "search" : "entry";
                // A password entry's text is printed as it is, marked (password), where a phone's
                // screen shows it masked.
                Add("entry", $"{Named(kind, input)} \"{placeholder}\"{(input is Entry { IsPassword: true } ? " (password)" : "")}: {input.Text}{(input.IsReadOnly || !input.IsEnabled ? " (read-only)" : "")}", placeholder);
                return;
            case Picker picker:
                var chosen = picker.SelectedIndex >= 0 ? picker.Items.ElementAtOrDefault(picker.SelectedIndex) : "";
                // A picker also answers to #N, its place among the pickers on screen (for one without a name).
                var place = "#" + (nodes.Count(n => n.Element is Picker) + 1).ToString(CultureInfo.InvariantCulture);
                Add("pick", $"{Named("picker", picker)} \"{picker.Title}\": {chosen} [{string.Join(" | ", picker.Items)}]", picker.Title, place);
                return;
            case DatePicker date:
                Add("pick", $"{Named("date", date)}: {date.Date:yyyy-MM-dd}");
                return;
            case TimePicker time:
                Add("pick", $"{Named("time", time)}: {time.Time:hh\\:mm}");
                return;
            case Stepper stepper:
                Add("entry", $"{Named("stepper", stepper)}: {stepper.Value}");
                return;
            case Switch toggle:
                Add("toggle", $"{Named("switch", toggle)}: {(toggle.IsToggled ? "on" : "off")}");
                return;
            case CheckBox check:
                var caption = Property(check, "Text") as string;
                Add("toggle", $"{Named("check", check)}{(string.IsNullOrEmpty(caption) ? "" : " " + caption)}: {(check.IsChecked ? "on" : "off")}", caption);
                return;
            case RadioButton radio:
                Add("toggle", $"radio {radio.Content}: {(radio.IsChecked ? "on" : "off")}", radio.Content?.ToString());
                return;
            case WebView web:
                Add("web", "web: " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource ? "(html)" : ""));
                // A page of the club server: its text lines, then its form's buttons (`tap` submits the form).
                if (WebPage.Of(web) is { } page)
                {
                    foreach (var line in page.Lines) nodes.Add(new Node("text", web, line, Array.Empty<string>(), depth + 1) { Printed = printed, Text = line });
                    foreach (var b in page.Buttons) nodes.Add(new Node("button", web, "button: " + b, new[] { b }, depth + 1) { Printed = printed, Text = b });
                }
                return;
            // An image shows nothing on this screen unless it takes taps; a phone draws it.
            case Image when !tappable:
                return;
        }
        if (Property(e, "IsDetecting") is bool detecting)
            Add("camera", "camera: " + (detecting ? "reading barcodes" : "off"));
        if (IsList(e))
        {
            WalkList(e, depth, nodes, printed);
            return;
        }
        if (Property(e, "IsOpen") is bool isOpen)
        {
            if (!isOpen) return;                       // a closed popup shows nothing
            Add("popup", "popup:" + (Property(e, "HeaderTitle") is string title ? " " + title : ""));
            depth++;
        }
        if (e.GetType().Assembly != typeof(Element).Assembly && e is not Page)
            nodes.Add(new Node("standin", e, e.GetType().Name, Names(e), depth) { Printed = false });
        if (tappable)
        {
            var texts = Texts(e);
            var image = Descendants(e).Prepend(e).OfType<Image>().Select(i => SourceName(i.Source)).FirstOrDefault(n => n != null);
            Add("tap", $"tap: {Name(e) ?? texts.FirstOrDefault() ?? image}", texts.Append(image).ToArray());
            depth++;
        }
        foreach (var child in Children(e))
            Walk(child, depth, nodes, printed);
    }

    static IEnumerable<Element> Children(Element e)
    {
        var children = ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().ToList();
        // Views that hold their content in a property but do not list it among their visual children.
        if (children.Count == 0 && Property(e, "Content") is Element content) children.Add(content);
        if (e is ContentPage { Content: { } pageContent, ControlTemplate: null } && !children.Contains(pageContent)) children.Add(pageContent);
        return children;
    }

    /// <summary>The texts of the labels and buttons inside an element.</summary>
    List<string> Texts(Element e)
    {
        var inner = new List<Node>();
        foreach (var child in Children(e)) Walk(child, 0, inner, false);
        return inner.Where(n => n.Kind is "label" or "tap" or "button").Select(n => n.Text?.Trim()).Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
    }

    // ---- lists ----

    static bool IsList(Element e) => e is ItemsView or ListView || (e.GetType().Assembly != typeof(Element).Assembly && e.GetType().GetProperty("ItemsSource") != null && e.GetType().GetProperty("ItemTemplate") != null && e is not Picker);

    /// <summary>The list's rows: (group header or null, item), in order.</summary>
    static List<(object Group, object Item)> ListItems(Element list)
    {
        var result = new List<(object, object)>();
        if (Property(list, "ItemsSource") is not IEnumerable source) return result;
        var grouped = list is ListView lv ? lv.IsGroupingEnabled : list is GroupableItemsView g && g.IsGrouped;
        foreach (var item in source)
        {
            if (grouped && item is IEnumerable group and not string)
            {
                result.Add((item, null));
                foreach (var child in group) result.Add((null, child));
            }
            else result.Add((null, item));
        }
        return result;
    }

    /// <summary>The view that shows one item of a list, made from its ItemTemplate (kept while the item stays).</summary>
    Element RowView(Element list, object item)
    {
        // A row's view is made once and kept while its item stays in the source (WalkList drops
        // the others), where a phone recycles row views as they scroll; so what was typed into a
        // row stays with its item.
        var cache = rows.GetOrCreateValue(list);
        if (cache.TryGetValue(item, out var made)) return made;
        var template = Property(list, "ItemTemplate") as DataTemplate;
        if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
        var content = template?.CreateContent();
        Element row = content switch
        {
            ViewCell cell => cell.View,
            Cell cell => cell,
            View view => view,
            _ => new Label { Text = item?.ToString() },
        };
        if (content is Cell c && c != row) { c.BindingContext = item; c.Parent = list; }
        row.BindingContext = item;
        row.Parent = list;
        cache[item] = row;
        return row;
    }

    /// <summary>A stand-in list (stubs/Syncfusion.*) makes its rows itself: each row is the topmost view
    /// inside it whose BindingContext is an item; the rest (header, footer, buttons) is walked as usual.</summary>
    static bool MakesOwnRows(Element list) => list is not ItemsView and not ListView;

    static Element RealizedRow(Element list, object item) =>
        Descendants(list).FirstOrDefault(d => ReferenceEquals(d.BindingContext, item) && !ReferenceEquals(d.Parent?.BindingContext, item));

    void WalkList(Element list, int depth, List<Node> nodes, bool printed)
    {
        // A list without a name answers to #N, its place among the lists on screen.
        var ordinal = "#" + (nodes.Count(n => n.Kind == "list") + 1).ToString(CultureInfo.InvariantCulture);
        nodes.Add(new Node("list", list, "list " + (Name(list) ?? ordinal) + ":", Names(list, ordinal), depth) { Printed = printed });
        if (MakesOwnRows(list))
        {
            var items = ListItems(list).Where(i => i.Group == null).Select(i => i.Item).ToList();
            void Descend(Element e)
            {
                if (e is VisualElement { IsVisible: false }) return;
                var index = items.FindIndex(i => ReferenceEquals(i, e.BindingContext));
                if (index >= 0 && !ReferenceEquals(e.Parent?.BindingContext, e.BindingContext))
                    AddRow(nodes, e, index + 1, depth, printed);
                else if (e is Layout or ScrollView or ContentView && !(e is View { GestureRecognizers.Count: > 0 }) && !IsList(e) && Property(e, "IsOpen") == null)
                    foreach (var child in Children(e)) Descend(child);
                else Walk(e, depth + 1, nodes, printed);
            }
            foreach (var child in Children(list)) Descend(child);
            return;
        }
        // A ListView shows the view of its Header (made from HeaderTemplate) above the rows and its Footer's below.
        if (list is ListView { HeaderElement: { } header }) Walk(header, depth + 1, nodes, printed);
        var number = 0;
        var live = new HashSet<object>(ReferenceEqualityComparer.Instance);
        // Each item gets a row, not only those in view as in a phone's list: the last row of a
        // long list is listed and can be tapped without scrolling.
        foreach (var (group, item) in ListItems(list))
        {
            if (group != null)
            {
                nodes.Add(new Node("group", list, "group: " + (GroupTitle(group) ?? group.ToString()), Array.Empty<string>(), depth + 1) { Printed = printed });
                continue;
            }
            number++;
            live.Add(item);
            AddRow(nodes, RowView(list, item), number, depth, printed);
        }
        if (rows.TryGetValue(list, out var cache))
            foreach (var gone in cache.Keys.Where(k => !live.Contains(k)).ToList()) cache.Remove(gone);
        if (list is ListView { FooterElement: { } footer }) Walk(footer, depth + 1, nodes, printed);
    }

    /// <summary>A numbered row: one line of its texts; its parts stay findable for `tap` and `type`.</summary>
    void AddRow(List<Node> nodes, Element row, int number, int depth, bool printed)
    {
        var inner = new List<Node>();
        if (row is TextCell textCell)
            foreach (var text in new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrWhiteSpace(t)))
                inner.Add(new Node("label", row, "label: " + text, new[] { text }, depth + 2) { Printed = false, Text = text });
        else
        {
            // The row's own tap recognizer is the row itself, not a part of it.
            var tapsItself = row is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (tapsItself) foreach (var child in Children(row)) Walk(child, depth + 2, inner, false);
            else Walk(row, depth + 2, inner, false);
        }
        var texts = inner.Where(x => x.Kind is "label" or "tap" or "button" or "entry" or "toggle" or "pick")
            .Select(x => x.Kind == "label" ? x.Text : x.Line).Where(t => !string.IsNullOrWhiteSpace(t));
        nodes.Add(new Node("row", row, $"{number}. {string.Join(" | ", texts)}", new[] { number.ToString(CultureInfo.InvariantCulture) }, depth + 1) { Printed = printed });
        nodes.AddRange(inner);
    }

    static string GroupTitle(object group) =>
        group.GetType().GetProperties().FirstOrDefault(p => p.Name is "Key" or "Title" or "Name" or "Heading")?.GetValue(group)?.ToString();

    string Row(string rest)
    {
        var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || !int.TryParse(parts[^1], out var number)) return "row WHAT N: N is the row's number";
        var what = string.Join(' ', parts[..^1]);
        var lists = Walk().Where(n => n.Kind == "list").ToList();
        var node = what.Length == 0 ? (lists.Count == 1 ? lists[0] : null) : lists.FirstOrDefault(n => n.Matches(what));
        if (node == null) return what.Length == 0 ? $"{lists.Count} lists on screen: name one" : $"no list '{what}' on screen";
        var list = node.Element;
        var items = ListItems(list);
        var flat = items.Where(i => i.Group == null).ToList();
        if (number < 1 || number > flat.Count) return $"list has {flat.Count} rows";
        var item = flat[number - 1].Item;
        var row = MakesOwnRows(list) ? RealizedRow(list, item) : RowView(list, item);
        if (row == null) { StandIns.TapRow(list, item); return null; }
        switch (list)
        {
            case ListView listView:
                var cell = row as Cell ?? (row.Parent as Cell);
                if (listView.IsGroupingEnabled)
                {
                    int groupIndex = -1, inGroup = -1, seen = 0;
                    foreach (var (group, it) in items)
                    {
                        if (group != null) { groupIndex++; inGroup = -1; continue; }
                        inGroup++;
                        if (++seen == number) break;
                    }
                    listView.NotifyRowTapped(groupIndex, inGroup, cell);
                }
                else listView.NotifyRowTapped(number - 1, cell);
                break;
            case SelectableItemsView selectable when selectable.SelectionMode == SelectionMode.Single:
                selectable.SelectedItem = item;
                break;
            case SelectableItemsView selectable when selectable.SelectionMode == SelectionMode.Multiple:
                if (!selectable.SelectedItems.Remove(item)) selectable.SelectedItems.Add(item);
                break;
        }
        // The finger lands on the row: the row's own tap recognizers (or its first tappable part) fire.
        if (list is not ListView)
        {
            var target = row is View { } v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? row
                : Descendants(row).FirstOrDefault(d => d is View dv && dv.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            if (target is View tv) FireTap(tv);
        }
        return null;
    }

    static IEnumerable<Element> Descendants(Element e)
    {
        foreach (var child in Children(e))
        {
            if (child is VisualElement { IsVisible: false }) continue;
            yield return child;
            foreach (var d in Descendants(child)) yield return d;
        }
    }

    // ---- fingers ----

    string Tap(string what)
    {
        var matches = Walk().Where(n => n.Kind is "button" or "tap" or "toolbar" or "toggle" && n.Matches(what)).ToList();
        var node = matches.FirstOrDefault();
        // A button inside a tappable view (a row's or an expander's header) takes the finger itself.
        if (node?.Kind == "tap" && matches.FirstOrDefault(n => n.Kind is "button" or "toggle" && Inside(n.Element, node.Element)) is { } inner)
            node = inner;
        if (node == null)
        {
            if (Window.Page is Shell shell && FlyoutItems(shell).FirstOrDefault(e => Alerts.Same(FlyoutText(e), what)) is { } item)
                return Menu(what);
            return $"no '{what}' to tap on screen";
        }
        switch (node.Element)
        {
            case WebView web:
                WebPage.Of(web)?.Submit(web, node.Text);
                break;
            case VisualElement { IsEnabled: false }:
                return $"'{what}' is disabled";
            case IButton button:
                button.Pressed();
                button.Released();
                button.Clicked();
                break;
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                break;
            case CheckBox check:
                check.IsChecked = !check.IsChecked;
                break;
            case RadioButton radio:
                radio.IsChecked = true;
                break;
            case ToolbarItem toolbar:
                ((IMenuItemController)toolbar).Activate();
                break;
            case View view:
                FireTap(view);
                break;
        }
        return null;
    }

    static bool Inside(Element e, Element container)
    {
        for (var p = e.Parent; p != null; p = p.Parent)
            if (p == container) return true;
        return false;
    }

    static void FireTap(View view)
    {
        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            SendTapped.Invoke(tap, new object[] { view, null });
    }

    string TypeText(string rest)
    {
        var nodes = Walk().Where(n => n.Kind == "entry" || StandIns.IsTextInput(n.Element)).ToList();
        var (node, text) = Split(rest, nodes);
        if (node == null) return $"no entry for '{rest}' on screen";
        // The whole text is set at once, replacing the old: one TextChanged from old to new and no
        // Completed, where typing on a phone raises TextChanged at each key.
        if (node.Element is InputView input) input.Text = text;
        else if (node.Element is Stepper stepper) stepper.Value = double.Parse(text, CultureInfo.InvariantCulture);
        else StandIns.SetText(node.Element, text);
        return null;
    }

    string Pick(string rest)
    {
        var all = Walk();
        var nodes = all.Where(n => n.Kind is "pick" or "standin").ToList();
        var (node, choice) = Split(rest, nodes);
        if (node == null) return $"nothing to pick named like '{rest}' on screen";
        // The value is set at once; no picker or calendar dialog opens first, as on a phone.
        switch (node.Element)
        {
            case Picker picker:
                var index = picker.Items.ToList().FindIndex(i => Alerts.Same(i, choice));
                if (index < 0) return $"no '{choice}' in [{string.Join(" | ", picker.Items)}]";
                picker.SelectedIndex = index;
                return null;
            case DatePicker date:
                if (!DateTime.TryParseExact(choice, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)) return "a date is yyyy-MM-dd";
                date.Date = day;
                return null;
            case TimePicker time:
                if (!TimeSpan.TryParse(choice, CultureInfo.InvariantCulture, out var at)) return "a time is HH:mm";
                time.Time = at;
                return null;
            default:
                // Segments, tabs, chips and the like: the finger taps the part that shows the choice.
                var part = Descendants(node.Element).OfType<View>().FirstOrDefault(d => all.Any(n => n.Element == d && n.Kind is "button" or "tap" && n.Matches(choice)));
                if (part is IButton button) button.Clicked();
                else if (part != null) FireTap(part);
                else if (StandIns.IsPickable(node.Element)) return StandIns.Pick(node.Element, choice);
                else return $"no '{choice}' in '{Name(node.Element)}'";
                return null;
        }
    }

    /// <summary>Splits "WHAT REST" where WHAT may hold spaces (or be quoted): the longest WHAT that names a node.</summary>
    static (Node, string) Split(string rest, List<Node> nodes)
    {
        if (rest.StartsWith('"') && rest.IndexOf('"', 1) is var close and > 0)
            return (nodes.FirstOrDefault(n => n.Matches(rest[1..close])), rest[(close + 1)..].Trim());
        var spaces = Enumerable.Range(0, rest.Length).Where(i => rest[i] == ' ').Append(rest.Length).Reverse();
        foreach (var at in spaces)
        {
            var node = nodes.FirstOrDefault(n => n.Matches(rest[..at]));
            if (node != null) return (node, at < rest.Length ? rest[(at + 1)..] : "");
        }
        return (null, null);
    }

    // ---- flyout ----

    static List<Element> FlyoutItems(Shell shell) =>
        ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g).ToList();

    static string FlyoutText(Element e) => e switch
    {
        MenuItem m => m.Text,
        BaseShellItem b => b.Title,
        _ => Property(e, "Text") as string ?? Property(e, "Title") as string,
    };

    string Menu(string what)
    {
        if (Window.Page is not Shell shell) return "this page has no flyout menu";
        shell.FlyoutIsPresented = true;
        // No item: the open flyout, its header (the member) above its items.
        if (what.Length == 0)
        {
            var header = new List<Node>();
            if (shell.FlyoutHeader is Element view) Walk(view, 0, header);
            return string.Join(Environment.NewLine, header.Where(n => n.Printed).Select(n => n.Line)
                .Append("menu: " + string.Join(" | ", FlyoutItems(shell).Select(FlyoutText).Where(t => !string.IsNullOrEmpty(t)))));
        }
        var item = FlyoutItems(shell).FirstOrDefault(e => Alerts.Same(FlyoutText(e), what));
        if (item == null) return $"no '{what}' in the menu";
        if (item is IMenuItemController menuItem && item is not BaseShellItem) menuItem.Activate();
        else if (Property(item, "MenuItem") is IMenuItemController wrapped) wrapped.Activate();
        else ((IShellController)shell).OnFlyoutItemSelected(item);
        return null;
    }

    // ---- helpers ----

    static string LabelText(Label label) =>
        label.FormattedText is { } formatted ? string.Concat(formatted.Spans.Select(s => s.Text)) : label.Text;

    static string Disabled(VisualElement e) => e.IsEnabled ? "" : " (disabled)";

    static string SourceName(ImageSource source) => source switch
    {
        FileImageSource file => Path.GetFileNameWithoutExtension(file.File),
        UriImageSource uri when uri.Uri != null => Path.GetFileNameWithoutExtension(uri.Uri.AbsolutePath),
        _ => null,
    };

    static string Named(string kind, Element e) => Name(e) is { } name ? kind + " " + name : kind;

    /// <summary>The element's name: x:Name, else AutomationId, else ClassId.</summary>
    static string Name(Element e) =>
        new[] { e.StyleId, e.AutomationId, e.ClassId }.FirstOrDefault(s => !string.IsNullOrEmpty(s));

    static string[] Names(Element e, params string[] more) =>
        new[] { e.StyleId, e.AutomationId, e.ClassId }.Concat(more).Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();

    static object Property(object o, string name)
    {
        try { return o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(o); }
        catch (AmbiguousMatchException) { return o.GetType().GetProperties().First(p => p.Name == name).GetValue(o); }
    }
}
