/*
 * Reads identifiers and figures about the phone and its user from the platform's property stores,
 * returning each as a string. The two identifier methods return an empty string when the value is
 * absent or unreadable; the others call ToString on the property value directly.
 */
using System;
using Microsoft.Phone.Info;

namespace RalneLio
{
    public class UserDeviceInfo
    {

        public static string GetUserID()
        {
            Object anidObject;
            // Stays empty when the ANID property is not present at all.
            string anid = "";
            if (Microsoft.Phone.Info.UserExtendedProperties.TryGetValue("ANID", out anidObject))
            {
                if (anidObject == null)
                {
                    return string.Empty;
                }
                anid = anidObject as string;
                // Keeps the 32 characters starting at index 2; a value shorter than 34 characters
                // makes Substring throw, and the exception reaches the caller.
                anid = anid.Substring(2, 32);
            } 
            
            return anid;

        }

        public static string GetDeviceUniqueId()
        {
            try
            {
                byte[] sourceBytes = (byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId");
                // The raw id bytes become Base64 text, so 20 bytes, for example, give 28
                // characters. Any exception, such as the property being absent, leads to the empty
                // string below.
                return Convert.ToBase64String(sourceBytes);
            }
            catch(Exception)
            {

            }
            return string.Empty;

        }

        public static string GetDeviceManufacturer()
        {
            return DeviceExtendedProperties.GetValue("DeviceManufacturer").ToString();
        }
        public static string GetApplicationCurrentMemoryUsage()
        {
            return DeviceExtendedProperties.GetValue("ApplicationCurrentMemoryUsage").ToString();
        }

        public static string GetDeviceName()
        {
            return DeviceExtendedProperties.GetValue("DeviceName").ToString();
        }

        public static string GetDeviceFirmwareVersion()
        {
            return DeviceExtendedProperties.GetValue("DeviceFirmwareVersion").ToString();
        }

        public static string GetDeviceHardwareVersion()
        {
            return DeviceExtendedProperties.GetValue("DeviceHardwareVersion").ToString();
        }

        public static string GetDeviceTotalMemory()
        {
            return DeviceExtendedProperties.GetValue("DeviceTotalMemory").ToString();
        }

        public static string GetApplicationPeakMemoryUsage()
        {
            return DeviceExtendedProperties.GetValue("ApplicationPeakMemoryUsage").ToString();
        }
    }
}
