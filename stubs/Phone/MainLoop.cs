// Stand-in for the phone's UI thread: one thread that runs the app's work in order, as the
// platform's main looper does. It counts the app's unfinished async void methods and the HTTP
// requests under way, so the host can tell when the app has settled.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ElnoRa.Phone
{
    sealed class MainLoop : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        int operations;
        volatile bool waiting;

        /// <summary>
        /// Runs on the loop whenever its queue drains: the platform's turn to update the screen.
        /// </summary>
        public Action Idle;

        /// <summary>
        /// An exception the app did not catch; on a phone it would end the app.
        /// </summary>
        public Action<Exception> Crash;

        public MainLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>
        /// Async void methods of the app that have started and not finished.
        /// </summary>
        public int Operations => Volatile.Read(ref operations);

        public bool IsIdle => waiting && queue.Count == 0;

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.TryAdd((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => { d(state); return 0; });
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs f on the main thread and waits for its result.
        /// </summary>
        public T Invoke<T>(Func<T> f)
        {
            if (IsMainThread)
            {
                return f();
            }
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try { done.SetResult(f()); }
                catch (Exception e) { done.SetException(e); }
            }, null);
            return done.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action a) => Invoke(() => { a(); return 0; });

        /// <summary>
        /// Runs a member's action on the main thread; what the app throws is a crash, not the
        /// caller's error.
        /// </summary>
        public void Run(Action a) => Invoke(() => Execute(a));

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                if (!queue.TryTake(out var item))
                {
                    Execute(() => Idle?.Invoke());
                    if (queue.Count > 0)
                    {
                        continue;
                    }
                    waiting = true;
                    try
                    {
                        item = queue.Take();
                    }
                    catch (InvalidOperationException)
                    {
                        return;
                    }
                    waiting = false;
                }
                Execute(() => item.callback(item.state));
            }
        }

        void Execute(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Crash?.Invoke(e);
            }
        }

        public void Dispose()
        {
            queue.CompleteAdding();
        }
    }

    /// <summary>
    /// Counts the HTTP requests under way, from the events HttpClient publishes.
    /// </summary>
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int inFlight;
        static readonly HttpWatch instance = new HttpWatch();
        static int subscribed;

        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Start()
        {
            if (Interlocked.Exchange(ref subscribed, 1) == 0)
            {
                DiagnosticListener.AllListeners.Subscribe(instance);
            }
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
            {
                listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request")
            {
                Interlocked.Increment(ref inFlight);
            }
            else if (e.Key == "System.Net.Http.Response")
            {
                Interlocked.Decrement(ref inFlight);
            }
        }

        public void OnCompleted() { }

        public void OnError(Exception error) { }
    }
}
