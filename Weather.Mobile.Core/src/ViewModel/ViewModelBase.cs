using System.ComponentModel;
using System.Runtime.Serialization;

namespace Weather.Mobile.Core.ViewModel
{
    /// <summary>
    /// Base of the view models. It is a data contract with no members of its own, so that its
    /// DataContract subclasses can be serialised; PropertyChanged is raised at once, on the
    /// caller's thread.
    /// </summary>
    [DataContract]
    public class ViewModelBase : INotifyPropertyChanged
    {
        public string DisplayName { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
