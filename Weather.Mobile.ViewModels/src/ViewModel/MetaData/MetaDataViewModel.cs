/*
 * Registers the analytics app key by passing a fixed string to MetaDataUtil.SetAppKey.
 */
using RalneLio;

namespace Weather.Mobile.ViewModels.ViewModel.MetaData
{
    public class MetaDataViewModel
    {
        public static void SetAppKey()
        {
            MetaDataUtil.SetAppKey("YOUR_APP_KEY");
        }
    }
}
