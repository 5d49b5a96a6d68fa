// The stand-in phone run as its own process (as a phone runs the app in its own process): each start
// is fresh, with nothing left over from another start but what the data folder keeps. Tests use it.
using System.Diagnostics;
using System.Text;

namespace PhoneHost;

/// <summary>The app running in a PhoneHost process, driven by the console's commands.</summary>
public sealed class PhoneProcess : IDisposable
{
    const string Mark = "\u0001phonehost-ready";
    readonly Process process;
    readonly StringBuilder errors = new();

    /// <summary>What the phone printed while the app started.</summary>
    public string Started { get; }

    /// <summary>Everything the process wrote to standard error (exceptions the app did not catch).</summary>
    public string Errors { get { lock (errors) return errors.ToString(); } }

    PhoneProcess(string host, string dataFolder)
    {
        var dll = typeof(PhoneProcess).Assembly.Location;
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName(dll),
        };
        // The phone runs on the same runtime set-up (frameworks and assemblies) as the process that starts it.
        var deps = (AppContext.GetData("APP_CONTEXT_DEPS_FILES") as string)?.Split(';')[0];
        var config = deps?.Replace(".deps.json", ".runtimeconfig.json");
        info.ArgumentList.Add("exec");
        if (File.Exists(deps) && File.Exists(config))
        {
            info.ArgumentList.Add("--runtimeconfig");
            info.ArgumentList.Add(config);
            info.ArgumentList.Add("--depsfile");
            info.ArgumentList.Add(deps);
        }
        info.ArgumentList.Add(dll);
        if (host != null) info.Environment["CLUBAPP_HOST"] = host;
        if (dataFolder != null) info.Environment["CLUBAPP_DATA"] = dataFolder;
        info.Environment["PHONEHOST_MARK"] = Mark;
        process = Process.Start(info)!;
        process.ErrorDataReceived += (_, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
        process.BeginErrorReadLine();
        Started = ReadToMark();
    }

    /// <summary>Starts the app with its server at host (CLUBAPP_HOST) and its data in dataFolder (CLUBAPP_DATA).</summary>
    public static PhoneProcess Start(string host, string dataFolder) => new(host, dataFolder);

    /// <summary>Runs one command (see the README) and returns what the phone printed for it.</summary>
    public string Run(string command)
    {
        try
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
        }
        catch (IOException)
        {
            process.WaitForExit();
            return "(the app has stopped) " + Errors;
        }
        return ReadToMark();
    }

    /// <summary>The current screen.</summary>
    public string Screen() => Run("screen");

    string ReadToMark()
    {
        var text = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line != Mark)
            text.AppendLine(line);
        if (line == null) text.AppendLine("(the app has stopped) " + Errors);
        return text.ToString().TrimEnd();
    }

    public void Dispose()
    {
        try
        {
            if (!process.HasExited)
            {
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                if (!process.WaitForExit(10000)) process.Kill(true);
            }
        }
        catch (InvalidOperationException) { }
        catch (IOException) { }
        process.Dispose();
    }
}
