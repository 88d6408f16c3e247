// Stand-in for the phone's Microsoft.Phone.Info.DeviceExtendedProperties: the device's values.
// Each comes from the environment variable PHONE_<NAME> (e.g. PHONE_DEVICEUNIQUEID,
// PHONE_DEVICEMANUFACTURER, PHONE_DEVICENAME); memory values are this process's own.
// DeviceUniqueId is, as on the phone, a 20-byte hash: the SHA-1 of PHONE_DEVICEUNIQUEID
// (default: the machine name).
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        public static object GetValue(string propertyName)
        {
            string setting = Environment.GetEnvironmentVariable("PHONE_" + propertyName.ToUpperInvariant());
            switch (propertyName)
            {
                case "DeviceUniqueId":
                    return SHA1.HashData(Encoding.UTF8.GetBytes(setting ?? Environment.MachineName));
                case "DeviceName":
                    return setting ?? Environment.MachineName;
                case "DeviceManufacturer":
                case "DeviceFirmwareVersion":
                case "DeviceHardwareVersion":
                    return setting ?? "";
                case "DeviceTotalMemory":
                    return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
                case "ApplicationCurrentMemoryUsage":
                    return DeviceStatus.ApplicationCurrentMemoryUsage;
                case "ApplicationPeakMemoryUsage":
                    return Process.GetCurrentProcess().PeakWorkingSet64;
            }
            throw new ArgumentOutOfRangeException("propertyName");
        }
    }
}
