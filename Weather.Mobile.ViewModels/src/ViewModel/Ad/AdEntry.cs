/*
 * Pairs an ad's view data with its report address.
 */
using Weather.Mobile.ViewModels.ViewEntity;

namespace Weather.Mobile.ViewModels.ViewModel.Ad
{
    public class AdEntry
    {
        public string ReportUrl { get; set; }

        public AdViewEntry AdV { get; set; }
    }
}
