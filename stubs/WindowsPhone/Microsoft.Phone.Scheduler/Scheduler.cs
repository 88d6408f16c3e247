// Stand-in for Microsoft.Phone.Scheduler: the scheduled actions the app registers, and the
// background agent base class. The phone host runs the manifest's agent for a registered task
// (its `agent` command, or when LaunchForTest's delay has passed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public abstract class ScheduledTask : ScheduledAction
    {
        protected ScheduledTask(string name) : base(name)
        {
        }

        public string Description { get; set; }
    }

    public sealed class PeriodicTask : ScheduledTask
    {
        public PeriodicTask(string name) : base(name)
        {
        }
    }

    public class SchedulerServiceException : Exception
    {
        public SchedulerServiceException(string message) : base(message)
        {
        }
    }

    public static class ScheduledActionService
    {
        static readonly List<ScheduledAction> actions = new List<ScheduledAction>();

        /// <summary>Set by the phone host: runs the background agent for a task.</summary>
        internal static Action<ScheduledTask> RunAgent;

        public static void Add(ScheduledAction action)
        {
            if (Find(action.Name) != null)
                throw new InvalidOperationException("BNS Error: The action with the same name already exists.");
            var task = action as ScheduledTask;
            if (task != null && string.IsNullOrEmpty(task.Description))
                throw new ArgumentException("The Description property must be set for a PeriodicTask.");
            actions.Add(action);
            PhoneOutput.Print("scheduler", action.GetType().Name + " '" + action.Name + "' scheduled");
        }

        public static ScheduledAction Find(string name)
        {
            return actions.FirstOrDefault(a => a.Name == name);
        }

        public static void Remove(string name)
        {
            var action = Find(name);
            if (action == null)
                throw new InvalidOperationException("BNS Error: The action does not exist.");
            actions.Remove(action);
        }

        /// <summary>Runs the task's agent once the delay has passed on the phone's UI queue.</summary>
        public static void LaunchForTest(string name, TimeSpan delay)
        {
            var task = Find(name) as ScheduledTask;
            if (task == null)
                throw new InvalidOperationException("BNS Error: The action does not exist.");
            var timer = new DispatcherTimer { Interval = delay };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                RunAgent?.Invoke(task);
            };
            timer.Start();
        }

        internal static IEnumerable<ScheduledAction> Actions
        {
            get { return actions; }
        }
    }

    public abstract class BackgroundAgent
    {
        internal bool done;

        /// <summary>
        /// Only sets done for the host to read; on the phone this call tells the system the agent
        /// has finished, and the agent's process is then ended.
        /// </summary>
        protected void NotifyComplete()
        {
            done = true;
        }
    }

    public abstract class ScheduledTaskAgent : BackgroundAgent
    {
        protected virtual void OnInvoke(ScheduledTask task)
        {
        }

        internal void Invoke(ScheduledTask task)
        {
            OnInvoke(task);
        }
    }
}
