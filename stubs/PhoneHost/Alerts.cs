// Stand-in for the phone's alert, action sheet and prompt dialogs: each prints when it opens and
// waits for the `answer` command.
using Microsoft.Maui.Controls.Internals;

namespace PhoneHost;

sealed class Alerts
{
    readonly Phone phone;
    readonly List<(string Line, string Kind, string[] Buttons, TaskCompletionSource<string> Answer)> open = new();

    public Alerts(Phone phone) => this.phone = phone;

    public bool IsOpen => open.Count > 0;

    /// <summary>The open dialog's line, as printed when it opened.</summary>
    public string Current => open.Count > 0 ? open[0].Line : null;

    public Task<bool> Alert(Page page, AlertArguments a)
    {
        var buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToArray();
        return Open($"ALERT {a.Title}: {a.Message} [{string.Join(" | ", buttons)}]", "alert", buttons)
            .ContinueWith(t => a.Accept != null && t.Result == a.Accept, TaskContinuationOptions.ExecuteSynchronously);
    }

    public Task<string> ActionSheet(Page page, ActionSheetArguments a)
    {
        var buttons = (a.Buttons ?? Enumerable.Empty<string>()).Append(a.Destruction).Append(a.Cancel).Where(b => b != null).ToArray();
        return Open($"SHEET {a.Title}: [{string.Join(" | ", buttons)}]", "sheet", buttons);
    }

    public Task<string> Prompt(Page page, PromptArguments a)
    {
        var buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToArray();
        return Open($"PROMPT {a.Title}: {a.Message} [{string.Join(" | ", buttons)}]", "prompt", buttons);
    }

    Task<string> Open(string line, string kind, string[] buttons)
    {
        var answer = new TaskCompletionSource<string>();
        open.Add((line, kind, buttons, answer));
        phone.Print(line);
        return answer.Task;
    }

    /// <summary>Answers the open dialog: a button of an alert or sheet, or the text typed into a prompt.</summary>
    public string Answer(string button)
    {
        if (open.Count == 0) return "no alert is open";
        var (_, kind, buttons, answer) = open[0];
        var match = buttons.FirstOrDefault(b => Same(b, button));
        string result;
        if (kind == "prompt")
            result = match != null && match == buttons.Last() && buttons.Length > 1 ? null : button; // Cancel gives null
        else if (match == null)
            return $"no button '{button}': [{string.Join(" | ", buttons)}]";
        else
            result = match;
        open.RemoveAt(0);
        answer.SetResult(result);
        return null;
    }

    internal static bool Same(string a, string b) =>
        a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
}
