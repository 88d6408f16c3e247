// Stand-in for the phone's Microsoft.Phone.Info.DeviceStatus: the manufacturer comes from
// PHONE_DEVICEMANUFACTURER, memory use and its limit from this process and its runtime.
using System;

namespace Microsoft.Phone.Info
{
    public static class DeviceStatus
    {
        public static string DeviceManufacturer
        {
            get { return (string)DeviceExtendedProperties.GetValue("DeviceManufacturer"); }
        }

        public static long ApplicationCurrentMemoryUsage
        {
            get { return Environment.WorkingSet; }
        }

        public static long ApplicationMemoryUsageLimit
        {
            get { return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes; }
        }
    }
}
