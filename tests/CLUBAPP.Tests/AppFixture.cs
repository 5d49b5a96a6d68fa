// Starts what a test needs: the club server stand-in in this process on a free loopback port, and the
// app on the stand-in phone (a PhoneHost process) with a fresh data folder, pointed at that server.
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using PhoneHost;

// One phone and one server at a time: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CLUBAPP.Tests;

/// <summary>The tests run one at a time (one server port, one phone at a time).</summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class AppCollection
{
    public const string Name = "app";
}

/// <summary>A club server and a phone for one test. Dispose ends both and removes the data folder.</summary>
public sealed class TestApp : IDisposable
{
    WebApplication server;

    /// <summary>The club server, for a test that checks what it holds.</summary>
    public WebApplication Server => server;

    /// <summary>The server's address (what the app gets as CLUBAPP_HOST).</summary>
    public string Host { get; }

    /// <summary>The phone's data folder (CLUBAPP_DATA): files, preferences and secure storage.</summary>
    public string DataFolder { get; }

    /// <summary>The running app.</summary>
    public PhoneProcess Phone { get; private set; }

    TestApp(bool withServer)
    {
        DataFolder = Directory.CreateTempSubdirectory("clubapp-test-").FullName;
        Host = "http://127.0.0.1:" + FreePort();
        if (withServer) server = ClubServer.Program.Start(Host);
        Phone = PhoneProcess.Start(Host, DataFolder);
    }

    /// <summary>Starts the server (unless withServer is false) and the app.</summary>
    public static TestApp Start(bool withServer = true) => new(withServer);

    /// <summary>Closes the app and starts it again on the same data folder, as a phone would.</summary>
    public void Restart()
    {
        Phone.Dispose();
        Phone = PhoneProcess.Start(Host, DataFolder);
    }

    public string Run(string command) => Phone.Run(command);

    public string Screen() => Phone.Screen();

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        Phone?.Dispose();
        if (server != null)
        {
            server.StopAsync().GetAwaiter().GetResult();
            server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
        try { Directory.Delete(DataFolder, true); } catch (IOException) { }
    }
}
