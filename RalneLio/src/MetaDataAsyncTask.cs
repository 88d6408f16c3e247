/*
 * Asks the server for new configuration. It takes version fields from the stored JSON, or from the
 * built-in Constants.METADATA_JSON when nothing is stored, adds province, phone and device
 * identifiers, serializes them as PostedMetaData and posts the bytes. The reply is decrypted,
 * decompressed and parsed; if the text has no "type" substring it replaces the stored JSON and
 * "update completed" is returned, otherwise the reply text itself is returned. Constants.ERROR
 * stands for an empty reply or any exception during the request.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Json;
using System.IO.IsolatedStorage;

namespace RalneLio
{
    public class MetaDataAsyncTask
    {

        public async Task<string> PostMetaData(CoID coid, string provinceId, string phoneNumber = "")
        {
            PostedMetaData data = new PostedMetaData();

            string metaData = MetaDataUtil.GetMetaData();
            JsonValue storedMetaData = null;
            if (!string.IsNullOrWhiteSpace(metaData))
            {
                // A parse failure or missing key is caught and ignored, leaving any version field
                // not yet set as null in the posted data.
                try
                {
                    storedMetaData = JsonValue.Parse(metaData);
                    if (null != storedMetaData)
                    {
                        if (null != storedMetaData["profile"])
                        {
                            string provinceVersion = (string)storedMetaData["profile"]["provinceVersion"];
                            // When the stored data belongs to another province, version becomes
                            // "0" in this in-memory copy only, so the posted version is "0" rather
                            // than the stored one; the stored string is not changed.
                            if (provinceVersion != provinceId)
                            {
                                storedMetaData["profile"]["version"] = "0";
                            }
                        }
                        else
                        {
                            // A stored document without a profile falls back to the default JSON,
                            // whose profile then supplies the three versions.
                            storedMetaData = JsonValue.Parse(Constants.METADATA_JSON);
                        }
                        
                        data.version = (string)storedMetaData["profile"]["version"];
                        data.softwareVersion = (string)storedMetaData["profile"]["softwareVersion"];
                        data.osVersion = (string)storedMetaData["profile"]["osVersion"];
                    }
                    
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // With nothing stored, the versions come from top-level keys of the default JSON
                // rather than from a profile object.
                storedMetaData = JsonValue.Parse(Constants.METADATA_JSON);
                data.version = (string)storedMetaData["version"];
                data.softwareVersion = (string)storedMetaData["software_version"];
                data.osVersion = (string)storedMetaData["os_version"];
            }
            

            // These fields are filled on every path, whatever happened while reading the stored
            // versions.
            data.coid = coid;
            data.provinceId = provinceId;
            data.phoneNumber = phoneNumber;
            data.userId = UUIDUtil.GetUID();
            data.IMSI = DeviceUtil.GetIMSI();


            string jsonString = DataContractJSONSerializationHelper.Serialize(data);
            byte[] reqByte = jsonString.ToByteArrayByUTF8Format();
            DecStr.encrypt(reqByte);
            string result = "";
            try
            {
                //request bytes data from webservice！
                byte[] resultByte = await WebHelper.GetData(Constants.GET_MetaData_URL, reqByte,false);
                if (resultByte != null && resultByte.Length > 0)
                {
                    resultByte = RalneLio.Utility.CompressHelper.DeCompress(DecStr.decrypt(resultByte));
                    String value = resultByte.ToStringByUTF8Format();
                    // Parsing before the check makes malformed JSON throw, which the catch turns
                    // into Constants.ERROR, so text that does not parse is never saved.
                    string jsonStr = JsonValue.Parse(value).ToString();
                    // The test looks for "type" anywhere in the reformatted JSON text, keys or
                    // values alike.
                    if (!jsonStr.Contains("type"))
                    {
                        // The decompressed text is stored as received, not the reformatted copy.
                        MetaDataUtil.SaveMetaData(value);
                        result = "update completed";
                    }
                    else
                    {
                        result = value;
                    }
                }
                else
                {
                    result = Constants.ERROR;
                }
            }
            catch (Exception)
            {
                result = Constants.ERROR;
            }
            return result;
        }
        

    }
}
