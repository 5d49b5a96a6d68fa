// Stand-in for the phone's main (UI) thread and its dispatcher: one thread runs all of the app's
// work from one queue; timers and delayed work go through the same queue.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace PhoneHost;

/// <summary>The app's one thread: a work queue, a dispatcher over it and a synchronization context.</summary>
public sealed class AppThread : IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> queue = new();
    readonly Thread thread;
    int busy;            // work items queued or running
    int delayed;         // delayed items not yet due
    public Exception LastError { get; private set; }
    public Action<Exception> OnError { get; set; }

    public AppThread()
    {
        thread = new Thread(Loop) { IsBackground = true, Name = "app" };
        thread.Start();
    }

    void Loop()
    {
        SynchronizationContext.SetSynchronizationContext(new Context(this));
        foreach (var work in queue.GetConsumingEnumerable())
        {
            try { work(); }
            catch (Exception e) { LastError = e; OnError?.Invoke(e); }
            finally { Interlocked.Decrement(ref busy); }
        }
    }

    /// <summary>True while work is queued or running on the app thread.</summary>
    public bool IsBusy => Volatile.Read(ref busy) > 0;

    /// <summary>True while work handed to DispatchDelayed is not yet due.</summary>
    public bool HasDelayed => Volatile.Read(ref delayed) > 0;

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public bool Dispatch(Action action)
    {
        Interlocked.Increment(ref busy);
        try { queue.Add(action); return true; }
        catch (InvalidOperationException) { Interlocked.Decrement(ref busy); return false; }
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Interlocked.Increment(ref delayed);
        _ = Task.Delay(delay).ContinueWith(_ => { Dispatch(action); Interlocked.Decrement(ref delayed); });
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    IDispatcher IDispatcherProvider.GetForCurrentThread() => IsDispatchRequired ? null : this;

    /// <summary>Runs func on the app thread and waits for its result (at most timeout, if given:
    /// a TimeoutException then tells that the app thread does not answer).</summary>
    public T Invoke<T>(Func<T> func, TimeSpan? timeout = null)
    {
        if (!IsDispatchRequired) return func();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Dispatch(() => { try { done.SetResult(func()); } catch (Exception e) { done.SetException(e); } });
        if (timeout is { } limit && !done.Task.Wait(limit)) throw new TimeoutException("the app is not responding");
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return 0; });

    public void Stop() => queue.CompleteAdding();

    sealed class Context : SynchronizationContext
    {
        readonly AppThread app;
        public Context(AppThread app) => this.app = app;
        public override void Post(SendOrPostCallback d, object state) => app.Dispatch(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => app.Invoke(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
    }

    sealed class Timer : IDispatcherTimer
    {
        readonly AppThread app;
        System.Threading.Timer timer;
        public Timer(AppThread app) => this.app = app;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            var period = Interval <= TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : Interval;
            timer = new System.Threading.Timer(_ => app.Dispatch(Fire), null, period, IsRepeating ? period : Timeout.InfiniteTimeSpan);
        }

        void Fire()
        {
            if (timer == null) return;
            if (!IsRepeating) Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
