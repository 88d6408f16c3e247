// Stand-in for Silverlight's UI thread: one dispatcher queue, run by whoever pumps it (the phone
// host), on which Dispatcher.BeginInvoke actions, DispatcherTimer ticks and await continuations
// (through a SynchronizationContext) run one at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// Post enqueues under the queue lock and wakes any waiter. Run installs UiContext and takes
    /// queued actions first; when none are left it fires the earliest due DispatcherTimer and
    /// counts that timer's next due time from the moment it fires, so missed ticks do not pile up.
    /// When idle, Run returns once no async void operation is pending (or done() holds) or the time
    /// is up; otherwise it sleeps between 1 and 100 ms, or until a timer is due. OperationStarted
    /// and OperationCompleted keep the pending count that this check reads.
    /// </summary>
    public sealed class Dispatcher
    {
        internal static readonly Dispatcher Ui = new Dispatcher();
        readonly Queue<Action> queue = new Queue<Action>();
        internal readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();
        readonly UiContext context;
        Thread thread;
        internal int pendingOperations;

        Dispatcher()
        {
            context = new UiContext(this);
        }

        public bool CheckAccess()
        {
            return thread == null || thread == Thread.CurrentThread;
        }

        public DispatcherOperation BeginInvoke(Action a)
        {
            Post(a);
            return new DispatcherOperation();
        }

        internal void Post(Action a)
        {
            lock (queue)
            {
                queue.Enqueue(a);
                Monitor.PulseAll(queue);
            }
        }

        internal void Wake()
        {
            lock (queue)
                Monitor.PulseAll(queue);
        }

        /// <summary>Drops queued work and timers (a new app on the phone).</summary>
        internal void Reset()
        {
            lock (queue)
                queue.Clear();
            timers.Clear();
            pendingOperations = 0;
        }

        /// <summary>
        /// Runs the queue on the calling thread (the UI thread) for at most the given time, or until
        /// nothing is queued and done() holds (null: no async void handler is pending).
        /// An exception no handler catches goes to Application.UnhandledException and, unless that
        /// marks it handled, out to the caller (the app dies).
        /// </summary>
        internal void Run(TimeSpan max, Func<bool> done = null)
        {
            thread = Thread.CurrentThread;
            var saved = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            var end = DateTime.UtcNow + max;
            try
            {
                while (true)
                {
                    Action next = null;
                    lock (queue)
                        if (queue.Count > 0)
                            next = queue.Dequeue();
                    if (next == null)
                    {
                        var t = timers.Where(x => x.due <= DateTime.UtcNow).OrderBy(x => x.due).FirstOrDefault();
                        if (t != null)
                        {
                            t.due = DateTime.UtcNow + t.Interval;
                            next = t.RaiseTick;
                        }
                    }
                    if (next != null)
                    {
                        try
                        {
                            next();
                        }
                        catch (Exception e)
                        {
                            if (!Application.RaiseUnhandled(e))
                                throw;
                        }
                        continue;
                    }
                    var now = DateTime.UtcNow;
                    if ((done == null ? pendingOperations <= 0 : done()) || now >= end)
                        return;
                    var wake = end;
                    foreach (var t in timers)
                        if (t.due < wake)
                            wake = t.due;
                    lock (queue)
                        if (queue.Count == 0)
                            Monitor.Wait(queue, TimeSpan.FromMilliseconds(Math.Max(1, Math.Min(100, (wake - now).TotalMilliseconds))));
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }

        sealed class UiContext : SynchronizationContext
        {
            readonly Dispatcher d;

            public UiContext(Dispatcher d)
            {
                this.d = d;
            }

            public override void Post(SendOrPostCallback callback, object state)
            {
                d.Post(() => callback(state));
            }

            public override void Send(SendOrPostCallback callback, object state)
            {
                if (d.CheckAccess())
                {
                    callback(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    d.Post(() => { try { callback(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref d.pendingOperations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref d.pendingOperations);
                d.Wake();
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    public sealed class DispatcherOperation
    {
    }

    public class DispatcherTimer
    {
        internal DateTime due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            due = DateTime.UtcNow + Interval;
            if (!Dispatcher.Ui.timers.Contains(this))
                Dispatcher.Ui.timers.Add(this);
            Dispatcher.Ui.Wake();
        }

        public void Stop()
        {
            Dispatcher.Ui.timers.Remove(this);
        }

        internal void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
