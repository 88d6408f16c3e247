/*
 * Converts objects to and from JSON with DataContractJsonSerializer, using a serializer built for
 * the object's runtime type or for the type given.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

namespace VeldaNia.Util
{
    public class DataContractJSONSerializationHelper
    {
        public static string Serialize(object objForSerialization)
        {
            // A null object gives an empty string rather than "null" JSON.
            if (objForSerialization == null)
            {
                return string.Empty;
            }
            DataContractJsonSerializer ser = new DataContractJsonSerializer(objForSerialization.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                ser.WriteObject(stream, objForSerialization);
                byte[] buf = new byte[stream.Length];
                // The stream must be rewound after writing, or Read would start at the end and
                // fill the buffer with nothing.
                stream.Position = 0;
                stream.Read(buf, 0, buf.Length);
                return buf.ToStringByUTF8Format();
            }
        }

        public static void Serialize(Stream streamObject, object objForSerialization)
        {
            // This overload does nothing when either argument is null, and it writes at the
            // stream's current position without rewinding or closing it.
            if (objForSerialization == null || streamObject == null)
            {
                return;
            }
            DataContractJsonSerializer ser = new DataContractJsonSerializer(objForSerialization.GetType());
            ser.WriteObject(streamObject, objForSerialization);
        }

        public static  object Deserialize(Stream streamObject, Type serializedObjectType)
        {
            // Reads from the stream's current position and returns null when either argument is
            // null.
            if (serializedObjectType == null || streamObject == null)
            {
                return null;
            }
            DataContractJsonSerializer ser = new DataContractJsonSerializer(serializedObjectType);
            return ser.ReadObject(streamObject);
        }
    }
}
