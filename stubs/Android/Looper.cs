// Stand-in for Android.OS.Looper, the app's main thread: one thread runs a queue of posted and delayed
// callbacks (what Android's Handler posts) until Quit, and is that thread's SynchronizationContext, so that
// awaits in the app come back to it as on a device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        readonly object gate = new object();
        readonly List<(TimeSpan due, long order, Action action)> queue = new List<(TimeSpan, long, Action)>();
        readonly Thread thread;
        long posted;
        bool quitting;

        Looper(Thread thread)
        {
            this.thread = thread;
        }

        public static Looper MainLooper { get; private set; }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        /// <summary>Makes the calling thread the app's main thread.</summary>
        public static Looper PrepareMainLooper()
        {
            MainLooper = new Looper(Thread.CurrentThread);
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(MainLooper));
            return MainLooper;
        }

        /// <summary>Runs the main thread's callbacks until Quit. A callback that throws ends the loop with
        /// that exception, as an unhandled exception crashes an Android app.</summary>
        public static void Loop()
        {
            Looper looper = MainLooper;
            while (looper.Next() is Action action)
                action();
        }

        public void Post(Action action) => PostDelayed(action, TimeSpan.Zero);

        public void PostDelayed(Action action, TimeSpan delay)
        {
            lock (gate)
            {
                queue.Add((clock.Elapsed + delay, posted++, action));
                Monitor.Pulse(gate);
            }
        }

        public void Quit()
        {
            lock (gate)
            {
                quitting = true;
                Monitor.Pulse(gate);
            }
        }

        Action Next()
        {
            lock (gate)
            {
                while (!quitting)
                {
                    int first = -1;
                    for (int i = 0; i < queue.Count; i++)
                        if (first < 0 || (queue[i].due, queue[i].order).CompareTo((queue[first].due, queue[first].order)) < 0)
                            first = i;
                    TimeSpan wait = first < 0 ? Timeout.InfiniteTimeSpan : queue[first].due - clock.Elapsed;
                    if (first >= 0 && wait <= TimeSpan.Zero)
                    {
                        Action action = queue[first].action;
                        queue.RemoveAt(first);
                        return action;
                    }
                    Monitor.Wait(gate, wait);
                }
                return null;
            }
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Looper looper;

            public MainThreadContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    looper.Post(() =>
                    {
                        try { d(state); }
                        finally { done.Set(); }
                    });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
