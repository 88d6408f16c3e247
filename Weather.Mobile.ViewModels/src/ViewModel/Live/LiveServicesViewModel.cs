/*
 * Empty view model that adds nothing beyond what ViewModelBase provides.
 */
using Weather.Mobile.Core.ViewModel;

namespace Weather.Mobile.ViewModels.ViewModel.Live
{
    public class LiveServicesViewModel : ViewModelBase
    {
        public LiveServicesViewModel()
        {
           
        }
    }
}
