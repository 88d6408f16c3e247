/*
 * Registers the app's single background periodic task under a fixed name, replacing any existing
 * registration. It records in AgentsAreEnabled whether the user has blocked background agents for
 * the app.
 */
using System;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Controls;
using System.Windows;

namespace Weather.Mobile.Tile
{
    public class TileSchedule
    {
        private const string PeriodicTaskName = "PeriodicAgent";

        public bool AgentsAreEnabled = true;

        PeriodicTask _periodicTask;

        public void RemoveAgent(string name = PeriodicTaskName)
        {
            // Remove throws when no action has the given name; every exception is ignored, so
            // calling this for an absent task has no effect.
            try
            {
                ScheduledActionService.Remove(name);
            }
            catch (Exception)
            {
            }
        }

        public void StartPeriodicAgent()
        {
            AgentsAreEnabled = true;
            _periodicTask = ScheduledActionService.Find(PeriodicTaskName) as PeriodicTask;
            if (_periodicTask != null)
            {
                // Removing and re-adding the task renews its schedule, since Add rejects a name
                // that is already registered.
                RemoveAgent(PeriodicTaskName);
            }

            _periodicTask = new PeriodicTask(PeriodicTaskName) { Description = "中国天气通磁贴更新计划" };
            try
            {
                ScheduledActionService.Add(_periodicTask);
            }
            catch (InvalidOperationException exception)
            {
                // Only the user-disabled error shows a message and clears AgentsAreEnabled; other
                // InvalidOperationException and SchedulerServiceException failures leave the flag
                // true.
                if (exception.Message.Contains("BNS Error: The action is disabled"))
                {
                    MessageBox.Show("Background agents for this application have been disabled by the user.");
                    AgentsAreEnabled = false;
                }
            }
            catch (SchedulerServiceException)
            {
            }
        }
    }
}
