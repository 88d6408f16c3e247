/*
 * Serializes a data contract object to JSON text: a serializer built for the object's runtime type
 * writes into a memory stream, whose bytes are read back as UTF-8.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace RalneLio
{
    public class DataContractJSONSerializationHelper
    {
        public static string Serialize(object objForSerialization)
        {
            if (objForSerialization == null)
            {
                // Null yields an empty string, not JSON null.
                return string.Empty;
            }
            DataContractJsonSerializer ser = new DataContractJsonSerializer(objForSerialization.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                ser.WriteObject(stream, objForSerialization);
                return stream.ToArray().ToStringByUTF8Format();
            }
        }
    }
}
