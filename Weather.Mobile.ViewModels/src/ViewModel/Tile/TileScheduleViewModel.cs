/*
 * Schedules the periodic background agent that refreshes live tiles. StartPeriodicAgent first
 * removes any task with the same name and then adds a new one unless the update interval setting
 * is 0. Calling it again therefore replaces the schedule rather than duplicating it.
 * AgentsAreEnabled is reset to true on each start and cleared only when the user has disabled
 * background agents.
 */
using System;
using System.Windows;
using Microsoft.Phone.Scheduler;
using Weather.Mobile.ViewModels.ViewModel.Settings;

namespace Weather.Mobile.ViewModels.ViewModel.Tile
{
    public class TileScheduleViewModel
    {
        public bool AgentsAreEnabled = true;

        private const string PeriodicTaskName = "PeriodicAgent";
        private PeriodicTask _periodicTask;


        public void RemoveAgent(string name = PeriodicTaskName)
        {
            try
            {
                // Remove throws when no action with that name exists; the empty catch turns that
                // case into a no-op.
                ScheduledActionService.Remove(name);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 启动磁贴更新模块
        /// </summary>
        public void StartPeriodicAgent()
        {
            AgentsAreEnabled = true;
            _periodicTask = ScheduledActionService.Find(PeriodicTaskName) as PeriodicTask;

            if (_periodicTask != null)
            {
                RemoveAgent(PeriodicTaskName);
            }

            var settings = new SettingsViewModel();
            if (settings.UpdateIntervalSetting == 0)
                return;

            _periodicTask = new PeriodicTask(PeriodicTaskName) {Description = "中国天气通磁贴更新计划"};

            try
            {
                ScheduledActionService.Add(_periodicTask);
                // LaunchForTest asks the scheduler to run the agent after about 60 seconds instead
                // of waiting for its normal period.
                ScheduledActionService.LaunchForTest(PeriodicTaskName, TimeSpan.FromSeconds(60));
            }
            catch (InvalidOperationException ioe)
            {
                // The disabled-by-user case is recognised only by matching this message text;
                // other InvalidOperationExceptions are swallowed silently.
                if (ioe.Message.Contains("BNS Error: The action is disabled"))
                {
                    MessageBox.Show(
                        "Background agents for this application have been disabled by the user.");
                    AgentsAreEnabled = false;
                }
            }
            catch (SchedulerServiceException)
            {
                // No user action required.
            }
        }
    }
}
