/*
 * Holds the app configuration as a lazily created singleton, parsed from the JSON string that
 * MetaDataUtil keeps in isolated storage. The private constructor reads that string, takes its
 * profile, framework, content, ad and info sections and copies selected values into public fields.
 * Update rebuilds the instance from whatever is stored at that moment, so a caller saves new data
 * with MetaDataUtil.SaveMetaData first and then calls Update to see it; until then Instance keeps
 * its old values.
 */
using System;
using System.Json;
using System.Runtime.Serialization;

namespace RalneLio
{
    [DataContract]
    public class MetaData
    {
        public JsonObject profile;

        public JsonArray tabs;
        public String title;
        public String logo;
        public JsonObject splashPage;
        public JsonObject aboutPage;
        public String frontPage;
        public JsonObject warningPage;

        public JsonArray hotLink;
        public int forecastSpan;
        public int liveSpan;
        public JsonArray defaultIndex;
        public JsonArray items;
        public JsonObject banner;
        public JsonObject tips;
        public JsonObject background;
        public JsonObject valueAddedPage;
        public JsonArray weiboPage;
        public JsonObject upgradePage;
        public JsonObject surveyPage;
        public JsonObject newsPage;

        JsonArray  recommandPage;
        JsonArray  linkPage;
        
        public JsonArray adSwitch;
        public JsonArray provinceServices;

        /// <summary>
        /// Lock object that guards creation of the single instance.
        /// </summary>
        static readonly object _object = new object();
        private static MetaData instance;  
        

        /// <summary>
        /// The outer null check avoids taking the lock on every read; the inner one stops two
        /// threads that both saw null from each building an instance.
        /// </summary>
        public static MetaData Instance
        {
            get 
            {
                if (instance == null)   
                {
                    lock (_object)
                    {
                        if (instance == null)
                        {
                            instance = new MetaData();
                        }
                    }
                }
                return instance; 
            }
            // Private so that only Update can swap in a freshly parsed instance.
            private set { instance = value; }
        }

        /// <summary>
        /// With nothing stored it returns at once, leaving every field null or zero. A missing
        /// section or a value of another type throws inside the try and the catch swallows it, so
        /// fields assigned before that point keep their values and the rest stay at their defaults.
        /// </summary>
        private MetaData()
        {
            try
            {
                string metaData = MetaDataUtil.GetMetaData();
                if (string.IsNullOrEmpty(metaData))
                {
                    return;
                }
                JsonValue json = JsonValue.Parse(metaData);
                // Each cast to JsonObject, JsonArray, string or int throws when the value has a
                // different JSON type, which ends parsing at that field.
                JsonObject jsonProfile = (JsonObject)json["profile"];
                JsonObject jsonFramework = (JsonObject)json["framework"];
                JsonObject jsonContent = (JsonObject)json["content"];
                JsonObject jsonAd = (JsonObject)json["ad"];
                JsonObject jsonInfo = (JsonObject)json["info"];
                profile = jsonProfile;
                tabs = (JsonArray)jsonFramework["tabs"];
                title = (string)jsonFramework["title"];
                logo = (string)jsonFramework["logo"];
                splashPage = (JsonObject)jsonFramework["splashPage"];
                aboutPage = (JsonObject)jsonFramework["aboutPage"];
                frontPage = (string)jsonFramework["frontPage"];
                warningPage = (JsonObject)jsonFramework["warningPage"];
                
                // The cityPage object of the content section supplies the hot links, the two span
                // numbers and the default index list.
                JsonObject cityPageJO = (JsonObject)jsonContent["cityPage"];
                hotLink = (JsonArray)cityPageJO["hotLink"];
                // forecastSpan and liveSpan are read through JsonValue's explicit conversion to
                // int, so they must be JSON numbers.
                forecastSpan = (int)cityPageJO["forecastSpan"];
                liveSpan = (int)cityPageJO["liveSpan"];
                defaultIndex = (JsonArray)cityPageJO["defaultIndex"];
                                                
                JsonObject serviceByProvinceJO = (JsonObject)jsonContent["provinceServicePage"];
                // The JSON key is "item" while the field is named items.
                items = (JsonArray)serviceByProvinceJO["item"];
                banner = (JsonObject)serviceByProvinceJO["banner"];
                tips = (JsonObject)serviceByProvinceJO["tips"];
                background = (JsonObject)serviceByProvinceJO["background"];
                
                valueAddedPage = (JsonObject)jsonContent["valueAddedPage"];
                weiboPage = (JsonArray)jsonContent["weiboPage"];
                upgradePage = (JsonObject)jsonContent["upgradePage"];
                surveyPage = (JsonObject)jsonContent["surveyPage"];
                newsPage = (JsonObject)jsonContent["newsPage"];

                // The ad and info sections use underscore keys, unlike the camel-case keys above.
                adSwitch = (JsonArray)jsonAd["ad_switch"];

                provinceServices = (JsonArray)jsonInfo["province_services"];
                
            }
            catch(Exception)
            {
                
            }
        }

        public static void Update()
        {
            Instance = new MetaData();
        }
    }
}
