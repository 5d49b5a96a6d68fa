// Counts the app's HTTP requests in flight (System.Net.Http's diagnostic events), so that the host
// can tell when the app's work has settled.
using System.Diagnostics;

namespace PhoneHost;

sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
{
    static int pending;
    static HttpWatch instance;
    readonly IDisposable subscription;

    HttpWatch() => subscription = DiagnosticListener.AllListeners.Subscribe(this);

    public static void Start() => instance ??= new HttpWatch();

    public static int Pending => Volatile.Read(ref pending);

    void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
    {
        if (listener.Name == "HttpHandlerDiagnosticListener")
            listener.Subscribe(this, (name, _, _) => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal));
    }

    void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
    {
        if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref pending);
        else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref pending);
    }

    void IObserver<DiagnosticListener>.OnCompleted() { }
    void IObserver<DiagnosticListener>.OnError(Exception error) { }
    void IObserver<KeyValuePair<string, object>>.OnCompleted() { }
    void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
}
