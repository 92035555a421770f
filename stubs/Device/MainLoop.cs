// Stand-in of the phone's main thread (Android's main looper): one thread that runs posted work in
// order, with a SynchronizationContext so `await` continues there. An exception that escapes posted
// work crashes the app, as on Android. HTTP requests in flight are counted from System.Net.Http's
// diagnostic events, so the device knows when the app is idle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.StandIn;

namespace TextPhone
{
    class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Tuple<SendOrPostCallback, object>> queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();
        int pending;

        public Thread Thread { get; }

        public MainLoop()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        /// <summary>Posted work not yet done.</summary>
        public bool Busy => Volatile.Read(ref pending) > 0;

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref pending);
            queue.Add(Tuple.Create(d, state));
        }

        /// <summary>Runs the work on the main thread and waits for it.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public T Invoke<T>(Func<T> function)
        {
            T result = default(T);
            Send(_ => result = function(), null);
            return result;
        }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work.Item1(work.Item2);
                    if (queue.Count == 0)
                    {
                        Phone.Idle?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("*** the app crashed: " + e.GetType().FullName + ": " + e.Message);
                    Console.Error.WriteLine(e);
                    Console.Out.Flush();
                    Environment.Exit(1);
                }
                finally
                {
                    Interlocked.Decrement(ref pending);
                }
            }
        }
    }

    /// <summary>Counts the app's HTTP requests between their Start and Stop diagnostic events.</summary>
    class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int inFlight;

        public static bool Busy => Volatile.Read(ref inFlight) > 0;

        public static void Start()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
            {
                listener.Subscribe(this);
            }
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == "System.Net.Http.HttpRequestOut.Start")
            {
                Interlocked.Increment(ref inFlight);
            }
            else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
            {
                Interlocked.Decrement(ref inFlight);
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }
}
