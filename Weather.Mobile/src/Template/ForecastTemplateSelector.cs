/*
 * Chooses the item template for forecast list entries. ForecastViewEntity items that have a
 * daytime temperature use ForecastTemplate, and ones without use LiveTemplate. Any other item
 * falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Weather.Mobile.Core.Template;
using Weather.Mobile.ViewModels.ViewEntity;

namespace Weather.Mobile.Template
{
    public class ForecastTemplateSelector:DataTemplateSelector
    {

        public DataTemplate LiveTemplate { get; set; }
        public DataTemplate ForecastTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {

            var entity = item as ForecastViewEntity;
            if (entity!=null)
            {
                // Both a null and an empty DaytimeTemperature count as missing.
                if (string.IsNullOrEmpty(entity.DaytimeTemperature))
                {
                    return LiveTemplate;
                }
                else
                {
                    return ForecastTemplate;
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}
