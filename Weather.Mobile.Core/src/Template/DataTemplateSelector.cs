using System.Windows;
using System.Windows.Controls;

namespace Weather.Mobile.Core.Template
{
    /// <summary>
    /// Content control whose template is chosen for each new content by SelectTemplate; the base
    /// choice is no template.
    /// </summary>
    public class DataTemplateSelector : ContentControl
    {
        public virtual DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return null;
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            ContentTemplate = SelectTemplate(newContent, this);
        }
    }
}
