/*
 * Data contract for the request body that MetaDataAsyncTask serializes and posts; each DataMember
 * name fixes the JSON key, which here matches the field name, so renaming a field does not change
 * the keys sent.
 */
using System.Runtime.Serialization;

namespace RalneLio
{
    [DataContract]
    public class PostedMetaData
    {
        [DataMember(Name = "softwareVersion")]
        public string softwareVersion;

        [DataMember(Name = "version")]
        public string version;

        [DataMember(Name = "osVersion")]
        public string osVersion;

        [DataMember(Name = "provinceId")]
        public string provinceId;

        [DataMember(Name = "coid")]
        public CoID coid;

        [DataMember(Name = "phoneNumber")]
        public string phoneNumber;

        [DataMember(Name = "userId")]
        public string userId;

        [DataMember(Name = "IMSI")]
        public string IMSI;
    }
}
