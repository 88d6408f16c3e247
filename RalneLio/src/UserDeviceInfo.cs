using System;
using Microsoft.Phone.Info;

namespace RalneLio
{
    public class UserDeviceInfo
    {

        public static string GetUserID()
        {
            Object anidObject = new Object();
            string anid = "";
            if (Microsoft.Phone.Info.UserExtendedProperties.TryGetValue("ANID", out anidObject))
            {
                if (anidObject == null)
                {
                    return string.Empty;
                }
                anid = anidObject as string;
                anid = anid.Substring(2, 32);
            } 
            
            return anid;

        }

        public static string GetDeviceUniqueId()
        {
            try
            {
                byte[] sourceBytes = (byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId");
                string Id = Convert.ToBase64String(sourceBytes);
                return Id;
            }
            catch(Exception)
            {

            }
            return string.Empty;

        }

        public static string GetDeviceManufacturer()
        {
            string Manufacturer = DeviceExtendedProperties.GetValue("DeviceManufacturer").ToString();
            return Manufacturer;
        }
        public static string GetApplicationCurrentMemoryUsage()
        {
            string applicationCurrentMemoryUsage = DeviceExtendedProperties.GetValue("ApplicationCurrentMemoryUsage").ToString();
            return applicationCurrentMemoryUsage;
        }

        public static string GetDeviceName()
        {
            string deviceName = DeviceExtendedProperties.GetValue("DeviceName").ToString();
            return deviceName;
        }

        public static string GetDeviceFirmwareVersion()
        {
            string deviceFirmwareVersion = DeviceExtendedProperties.GetValue("DeviceFirmwareVersion").ToString();
            return deviceFirmwareVersion;
        }

        public static string GetDeviceHardwareVersion()
        {
            string deviceHardwareVersion = DeviceExtendedProperties.GetValue("DeviceHardwareVersion").ToString();
            return deviceHardwareVersion;
        }

        public static string GetDeviceTotalMemory()
        {
            string deviceTotalMemory = DeviceExtendedProperties.GetValue("DeviceTotalMemory").ToString();
            return deviceTotalMemory;
        }

        public static string GetApplicationPeakMemoryUsage()
        {
            string applicationPeakMemoryUsage = DeviceExtendedProperties.GetValue("ApplicationPeakMemoryUsage").ToString();
            return applicationPeakMemoryUsage;
        }
    }
}
