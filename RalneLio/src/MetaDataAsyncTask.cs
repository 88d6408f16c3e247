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
            JsonValue fristMetaData = null;
            if (!string.IsNullOrWhiteSpace(metaData))
            {
                try
                {
                    fristMetaData = JsonValue.Parse(metaData);
                    if (null != fristMetaData)
                    {
                        if (null != fristMetaData["profile"])
                        {
                            string provinceName = (string)fristMetaData["profile"]["provinceVersion"];
                            if (provinceName != provinceId)
                            {
                                fristMetaData["profile"]["version"] = "0";
                            }
                        }
                        else
                        {
                            fristMetaData = JsonValue.Parse(Constants.METADATA_JSON);
                        }
                        
                        data.version = (string)fristMetaData["profile"]["version"];
                        data.softwareVersion = (string)fristMetaData["profile"]["softwareVersion"];
                        data.osVersion = (string)fristMetaData["profile"]["osVersion"];
                    }
                    
                }
                catch (Exception e)
                {
                    string ss = e.Message;
                }
            }
            else
            {
                fristMetaData = JsonValue.Parse(Constants.METADATA_JSON);
                data.version = (string)fristMetaData["version"];
                data.softwareVersion = (string)fristMetaData["software_version"];
                data.osVersion = (string)fristMetaData["os_version"];
            }
            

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
                    JsonValue json = JsonValue.Parse(value);
                    string jsonStr = json.ToString();
                    if (!jsonStr.Contains("type"))
                    {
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
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                result = Constants.ERROR;
            }
            return result;
        }
        

    }
}
