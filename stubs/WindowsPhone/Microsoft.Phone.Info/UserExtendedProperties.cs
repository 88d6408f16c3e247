// Stand-in for the phone's Microsoft.Phone.Info.UserExtendedProperties: "ANID" (the anonymous
// id of the phone's Microsoft account) is the environment variable PHONE_ANID, as the phone
// gives it ("A=<32 hex digits>&..."); unset, there is no signed-in account and no value.
using System;

namespace Microsoft.Phone.Info
{
    public static class UserExtendedProperties
    {
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            propertyValue = Environment.GetEnvironmentVariable("PHONE_" + propertyName.ToUpperInvariant());
            return propertyValue != null;
        }
    }
}
