using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using VeldaNia.Util;

namespace Weather.Mobile.Core.Helpers
{
    /// <summary>
    /// DataContract JSON for awaiting callers, over VeldaNia's synchronous helper.
    /// </summary>
    public class JsonSerializationHelper
    {
        public static async Task<string> Serialize(object objForSerialization)
        {
            return DataContractJSONSerializationHelper.Serialize(objForSerialization);
        }

        /// <summary>
        /// Text that is not JSON of the type gives null (default), as the callers test for.
        /// </summary>
        public static async Task<T> Deserialize<T>(Stream streamObject)
        {
            try
            {
                return (T)DataContractJSONSerializationHelper.Deserialize(streamObject, typeof(T));
            }
            catch (SerializationException)
            {
                return default(T);
            }
        }
    }
}
