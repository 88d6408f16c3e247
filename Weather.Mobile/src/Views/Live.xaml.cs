/*
 * Drives the live-weather page, whose outer StackPanel holds a detail panel as child 0 and the
 * weather list as child 1. Tapping a card flips the panel with a RotationX animation on a fresh
 * PlaneProjection: from 180 to 0 degrees toward the list, and from 0 to 180 toward the detail.
 * Each handler queues a dispatcher action that swaps which child is visible. That action runs once
 * the handler returns and does not wait for the storyboard to finish. Global.Launching runs each
 * time the page's Loaded event fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel;

namespace Weather.Mobile.Views
{
    /// <summary>
    /// Live360 主页面
    /// </summary>
    public partial class Live
    {
        public Live()
        {
            InitializeComponent();
            Loaded += Live_Loaded;
        }

        void Live_Loaded(object sender, RoutedEventArgs e)
        {
            GlobalViewModel.Global.Launching();
        }

        public string CityNum { get; set; }

        private void ChangeIndexToList(object sender, MouseButtonEventArgs e)
        {
            Border border = (Border)sender;
            // The tapped Border sits in a StackPanel whose parent is the flipping container; any
            // other nesting makes this cast fail.
            StackPanel spanel = (StackPanel)((border.Parent as StackPanel).Parent);

            Action completeAction = () =>
            {
                StackPanel liveWeather = (StackPanel)spanel.Children[1];
                Thread.Sleep(TimeSpan.FromSeconds(0.2));
                spanel.Children[0].Visibility = Visibility.Collapsed;
                liveWeather.Visibility = Visibility.Visible;
            };
            Duration duration = new Duration(TimeSpan.FromSeconds(1.5));
            Storyboard story = new Storyboard();
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = duration;
            animation.From = 180;
            animation.To = 0;
            // A 1.5 s duration at SpeedRatio 3 plays in about 0.5 s of real time.
            animation.SpeedRatio = 3;
            story.Duration = duration;
            story.Children.Add(animation);
            // Replacing the transform clears the Y offset of -2 that ChangeIndexToDetail applies.
            spanel.RenderTransform = new TranslateTransform();
            spanel.Projection = new PlaneProjection();
            Storyboard.SetTarget(animation, spanel.Projection);
            Storyboard.SetTargetProperty(animation, new PropertyPath("RotationX"));
            story.Begin();
            Dispatcher.BeginInvoke(completeAction);
        }

        private void ChangeIndexToDetail(object sender, MouseButtonEventArgs e)
        {
            Border border = (Border)sender;
            // The container is found from the named list rather than from the sender, so every
            // card flips the same panel.
            StackPanel spanel = (list.Parent as StackPanel).Parent as StackPanel;
            Storyboard detailStory = (Storyboard)((StackPanel)spanel.Children[0]).Resources["detailStory"];
            detailStory.Begin();

            Action completeAction = () =>
            {
                var entity = (ForecastViewEntity)border.DataContext;
                // An entity without a daytime temperature selects the live-conditions layout; any
                // other entity selects the forecast layout.
                if (string.IsNullOrEmpty(entity.DaytimeTemperature))
                {
                    liveDetail.Visibility = System.Windows.Visibility.Visible;
                    forecastDetail.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // The night row is hidden when day and night share a phenomena number; for
                    // example, day 1 and night 1 show only the day weather.
                    forecastDetail_nightWeather.Visibility = entity.DayWeatherPhenomenaNumber == entity.NightWeatherPhenomenaNumber ? Visibility.Collapsed : Visibility.Visible;
                    liveDetail.Visibility = Visibility.Collapsed;
                    forecastDetail.Visibility = System.Windows.Visibility.Visible;
                }
                StackPanel detail = (StackPanel)spanel.Children[0];
                // The panel is collapsed, given the tapped entity as DataContext, then shown, so
                // its bindings read the new card.
                detail.Visibility = Visibility.Collapsed;
                detail.DataContext = entity;
                detail.Visibility = Visibility.Visible;
                Thread.Sleep(TimeSpan.FromSeconds(0.1));
                spanel.Children[1].Visibility = Visibility.Collapsed;
            };
            Storyboard story = new Storyboard();
            Duration duration = new Duration(TimeSpan.FromSeconds(1.5));
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = duration;
            animation.From = 0;
            animation.To = 180;
            animation.SpeedRatio = 3;
            story.Duration = duration;
            story.Children.Add(animation);
            spanel.RenderTransform = new TranslateTransform { X = 0, Y = -2 };
            spanel.Projection = new PlaneProjection();
            Storyboard.SetTarget(animation, spanel.Projection);
            Storyboard.SetTargetProperty(animation, new PropertyPath("RotationX"));
            story.Begin();
            Dispatcher.BeginInvoke(completeAction);
        }
    }
}
