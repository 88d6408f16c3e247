/*
 * Collects usage statistics for one app session into a single shared UserData object and sends it
 * as JSON. UserData.GetInstance creates that object lazily under a lock, filling in device and
 * version fields and four time stamps. Its nested objects and lists are created by their getters
 * on first read, so reading them never gives null. SetAppStatus and GetStringData act on the
 * shared instance, and ClearData swaps in a fresh one. StatisticAsyncTask.PostUserData serializes
 * a UserData, encodes it, posts it to Constants.HOST_USERDATA and decodes the reply into a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Microsoft.Phone;
using Microsoft.Phone.Info;
using VeldaNia.Util;

namespace VeldaNia
{
    /// <summary>
    /// Holds no state; each PostUserData call makes its own round trip.
    /// </summary>
    public class StatisticAsyncTask
    {
        /// <summary>
        /// Runs serialize, encode, post, decode and UTF-8 conversion in that order. The reply is
        /// passed through DecStr.decrypt, so it is expected in the same encoded form as the
        /// request.
        /// </summary>
        public async Task<string> PostUserData(UserData userdata)
        {
            string returnmsg = Constants.ERROR;
            try
            {
                // The serialized JSON is turned into UTF-8 bytes before encoding, since DecStr
                // works on byte arrays.
                byte[] upbytes = DataContractJSONSerializationHelper.Serialize(userdata).ToByteArrayByUTF8Format();
                upbytes = DecStr.encrypt(upbytes);
                byte[] returnbytes = await WebHelper.GetData(Constants.HOST_USERDATA, upbytes);
                returnbytes = DecStr.decrypt(returnbytes);
                returnmsg = returnbytes.ToStringByUTF8Format();
            }
            catch (Exception e)
            {
                // Every exception, whether from serializing, posting or decoding, ends here, so
                // callers only see Constants.ERROR and never the cause.
                returnmsg = Constants.ERROR;
            }
            return returnmsg;
        }

    }

    /// <summary>
    /// Serializes under the JSON key in each DataMember name, which is what the server sees,
    /// whatever the C# member is called. The constructor is private, so code creates instances only
    /// through GetInstance and ClearData.
    /// </summary>
    [DataContract]
    public class UserData
    {

        /// <summary>
        /// The shared instance; GetInstance, SetAppStatus, GetStringData and ClearData all read or
        /// replace this field rather than using this.
        /// </summary>
        private static UserData instance;
        /// <summary>
        /// Public lock object for GetInstance's creation step; any other code locking on it waits
        /// behind that step.
        /// </summary>
        public static object _object = new object();

        [DataMember(Name = "provinceVersion")]
        public String ProvinceVersion = string.Empty;
        #region http base data
        /// <summary>
        /// Filled in by the constructor from StatisticUtil; SoftwareSrc and PhoneNumber are the
        /// ones it leaves empty.
        /// </summary>
        [DataMember(Name = "userId")]
        public String UserId = string.Empty;
        [DataMember(Name = "deviceType")]
        public String DeviceType = string.Empty;
        [DataMember(Name = "deviceId")]
        public String DeviceId = string.Empty;
        [DataMember(Name = "softwareSrc")]
        public String SoftwareSrc = string.Empty;
        [DataMember(Name = "softVersion")]
        public String SoftVersion = string.Empty;
        [DataMember(Name = "osVersion")]
        public String OsVersion = string.Empty;
        [DataMember(Name = "phoneNumber")]
        public String PhoneNumber = string.Empty;
        #endregion
        [DataMember(Name = "libVersion")]
        public String LibVersion = string.Empty;
        [DataMember(Name = "pushAdd")]
        public String PushAdd = string.Empty;
        private BookedInfo _bookedInfo;
        [DataMember(Name = "bookedInfo")]
        public BookedInfo BookedInfo
        {
            // Each reference-typed property follows this pattern: the getter creates an empty
            // value when the field is null, so the serializer writes an empty object or list
            // instead of null, and assigning null lasts only until the next read.
            get { return _bookedInfo ?? (_bookedInfo = new BookedInfo()); }
            set { _bookedInfo = value; }
        }
        private Location _location;
        [DataMember(Name = "location")]
        public Location Location
        {
            get { return _location ?? (_location = new Location()); }
            set { _location = value; }
        }
        private WarningInfo _warningInfo;
        [DataMember(Name = "warningInfo")]
        public WarningInfo WarningInfo
        {
            get { return _warningInfo ?? (_warningInfo = new WarningInfo()); }
            set { _warningInfo = value; }
        }
        private Settings _settings;
        [DataMember(Name = "settings")]
        public Settings Settings
        {
            get { return _settings ?? (_settings = new Settings()); }
            set { _settings = value; }
        }
        /// <summary>
        /// The four bool flags have no default set here and serialize as false until assigned.
        /// </summary>
        [DataMember(Name = "isTransProvince")]
        public bool IsTransProvince { get; set; }
        [DataMember(Name = "isTransCity")]
        public bool IsTransCity { get; set; }
        [DataMember(Name = "isOtherPlaceSearch")]
        public bool IsOtherPlaceSearch { get; set; }
        [DataMember(Name = "isTransCountrySearch")]
        public bool IsTransCountrySearch { get; set; }
        /// <summary>
        /// Stored as a number, so the JSON carries a numeric carrier code, 0 until set.
        /// </summary>
        [DataMember(Name = "carrierId")]
        public int CarrierId { get; set; }
        private UserInfo _userInfo;
        [DataMember(Name = "userInfo")]
        public UserInfo UserInfo
        {
            get { return _userInfo ?? (_userInfo = new UserInfo()); }
            set { _userInfo = value; }
        }
        private List<AdClickedInfo> _adClickedInfo;
        [DataMember(Name = "adClickedInfo")]
        public List<AdClickedInfo> AdClickedInfo
        {
            get { return _adClickedInfo ?? (_adClickedInfo = new List<AdClickedInfo>()); }
            set { _adClickedInfo = value; }
        }
        private List<string> _calledPhone;
        [DataMember(Name = "calledPhone")]
        public List<string> CalledPhone
        {
            get { return _calledPhone ?? (_calledPhone = new List<string>()); }
            set { _calledPhone = value; }
        }
        private string _loginTime;
        [DataMember(Name = "loginTime")]
        public string LoginTime
        {
            get { return _loginTime; }
            // The four time stamps have private setters; outside this class they change only
            // through SetAppStatus.
            private set { _loginTime = value; }
        }
        private string _logoutTime;
        [DataMember(Name = "logoutTime")]
        public string LogoutTime
        {
            get { return _logoutTime; }
            private set { _logoutTime = value; }
        }
        private string _startTime;
        [DataMember(Name = "startTime")]
        public string StartTime
        {
            get { return _startTime; }
            private set { _startTime = value; }
        }
        private string _exitTime;
        [DataMember(Name = "exitTime")]
        public string ExitTime
        {
            get { return _exitTime; }
            private set { _exitTime = value; }
        }
        private List<PageViewInfo> _pageViewInfo;
        [DataMember(Name = "pageViewInfo")]
        public List<PageViewInfo> PageViewInfo
        {
            get { return _pageViewInfo ?? (_pageViewInfo = new List<PageViewInfo>()); }
            set { _pageViewInfo = value; }
        }
        private List<ItemViewInfo> _itemViewInfo;
        [DataMember(Name = "itemViewInfo")]
        public List<ItemViewInfo> ItemViewInfo
        {
            get { return _itemViewInfo ?? (_itemViewInfo = new List<ItemViewInfo>()); }
            set { _itemViewInfo = value; }
        }
        private List<SharedInfo> _sharedInfo;
        [DataMember(Name = "sharedInfo")]
        public List<SharedInfo> SharedInfo
        {
            get { return _sharedInfo ?? (_sharedInfo = new List<SharedInfo>()); }
            set { _sharedInfo = value; }
        }
        
        /// <summary>
        /// City ids, as strings, that SetViewedUnbookedCityId compares against
        /// BookedInfo.BookedCityId.
        /// </summary>
        private List<string> _viewedCityId;
        [DataMember(Name = "viewedCityId")]
        public List<string> ViewedCityId
        {
            get { return _viewedCityId ?? (_viewedCityId = new List<string>()); }
            set { _viewedCityId = value; }
        }
        private List<string> _otherPlaceSearchId;
        [DataMember(Name = "otherPlaceSearchId")]
        public List<string> OtherPlaceSearchId
        {
            get { return _otherPlaceSearchId ?? (_otherPlaceSearchId = new List<string>()); }
            set { _otherPlaceSearchId = value; }
        }
        private List<string> _viewedUnbookedCityId;
        [DataMember(Name = "viewedUnbookedCityId")]
        public List<string> ViewedUnbookedCityId
        {
            get { return _viewedUnbookedCityId ?? (_viewedUnbookedCityId = new List<string>()); }
            // Derived rather than set from outside: SetViewedUnbookedCityId recomputes it from
            // ViewedCityId and BookedInfo.
            private set { _viewedUnbookedCityId = value; }
        }

        private UserData()
        {
            // Taken once, so the login, logout, start and exit stamps all begin equal;
            // SetAppStatus later overwrites them one at a time.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            LoginTime = LogoutTime = StartTime = ExitTime = now;
            // Device and version values are read once, at creation; ClearData builds a new object,
            // so they are read again then.
            LibVersion = VersionUtil.GetLibVersion();
            OsVersion = StatisticUtil.GetOsVersion();
            SoftVersion = StatisticUtil.GetSoftVersion();
            DeviceId = StatisticUtil.GetDeviceId();
            DeviceType = StatisticUtil.GetDeviceType();
            UserId = StatisticUtil.GetUserId();
        }

        /// <summary>
        /// Checks for null both outside and inside the lock, so the lock is taken only while no
        /// instance exists, and two racing first calls still create a single object.
        /// </summary>
        public static UserData GetInstance()
        {
            if (instance == null)
            {
                lock (_object)
                {
                    if (instance == null)
                    {
                        instance = new UserData();
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Writes the stamp on the shared instance, not on this object: after ClearData, calling it
        /// on an older reference updates the new instance. Values outside the four handled states
        /// change nothing.
        /// </summary>
        public void SetAppStatus(Constants.AppStatus appStatus)
        {
            switch (appStatus)
            {
                case Constants.AppStatus.START:
                    instance._startTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case Constants.AppStatus.LOGIN:
                    instance._loginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case Constants.AppStatus.LOGOUT:
                    instance._logoutTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case Constants.AppStatus.EXIT:
                    instance._exitTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Serializes the shared instance, so the result reflects whatever GetInstance currently
        /// returns, even when called on an older reference.
        /// </summary>
        public string GetStringData()
        {
            return DataContractJSONSerializationHelper.Serialize(instance);
        }

        public void ClearData()
        {
            // Replaces the shared object rather than clearing this one; references taken earlier
            // keep the old data, and the new object gets fresh stamps and device values from the
            // constructor.
            instance = new UserData();
        }

        /// <summary>
        /// Rebuilds ViewedUnbookedCityId as the viewed city ids that are not booked, keeping their
        /// order and any repeats. For example, viewed 101, 102, 101, 103 with booked 102 gives 101,
        /// 101, 103.
        /// </summary>
        public void SetViewedUnbookedCityId()
        {
            // 当前浏览城市不为空 且 已预订城市不为空
            if (this.ViewedCityId == null || this.ViewedCityId.Count() == 0)
            {
                // With nothing viewed, the method returns before clearing, so ViewedUnbookedCityId
                // keeps its previous contents.
                return;
            }

            if (this.BookedInfo == null || this.BookedInfo.BookedCityId == null ||
                this.BookedInfo.BookedCityId.Count() == 0)
            {
                // With nothing booked, every viewed id counts; a new list is copied, so later
                // changes to ViewedCityId don't show up in it.
                this.ViewedUnbookedCityId = new List<string>(this.ViewedCityId);
                return; 
            }

            bool isEqual = false;
            // Clearing first makes repeated calls recompute the list instead of appending to it.
            this.ViewedUnbookedCityId.Clear();
            foreach (var viewCityIdElement in this.ViewedCityId)
            {
                // Reset for each viewed id; the inner loop sets it on a match and keeps scanning,
                // costing viewed times booked comparisons.
                isEqual = false;
                foreach (var bookedCityIdElement in this.BookedInfo.BookedCityId)
                {
                    // Ordinal string comparison: ids must match exactly, including case and
                    // padding.
                    if (viewCityIdElement == bookedCityIdElement)
                    {
                        isEqual = true;
                    }
                }
                // 未预订城市是当前浏览城市中未预订的项目
                if (!isEqual)
                {
                    this.ViewedUnbookedCityId.Add(viewCityIdElement);
                }
            }
        }
    }

    /// <summary>
    /// Account name and type; both default to empty strings, so the JSON carries "" rather than
    /// null until they are set.
    /// </summary>
    [DataContract]
    public class UserInfo
    {
        [DataMember(Name = "userName")]
        public String UserName = string.Empty;
        [DataMember(Name = "userType")]
        public String UserType = string.Empty;
    }

    [DataContract]
    public class WarningInfo
    {
        [DataMember(Name = "phone")]
        public String Phone = string.Empty;
        [DataMember(Name = "viewedWarning")]
        public Boolean ViewedWarning = false;
        [DataMember(Name = "video")]
        public Boolean Video = false;
        [DataMember(Name = "warningId")]
        public String WarningId = string.Empty;
    }

    /// <summary>
    /// Booked city and index lists with logs of additions and deletions; every list and log here is
    /// created on first read, as in UserData.
    /// </summary>
    [DataContract]
    public class BookedInfo
    {
        private List<string> _bookedCityId;
        [DataMember(Name = "bookedCityId")]
        public List<string> BookedCityId
        {
            get { return _bookedCityId ?? (_bookedCityId = new List<string>()); }
            set { _bookedCityId = value; }
        }
        private BookedCityChangeLog _bookedCityChangeLog;
        [DataMember(Name = "bookedCityChangeLog")]
        public BookedCityChangeLog BookedCityChangeLog
        {
            get { return _bookedCityChangeLog ?? (_bookedCityChangeLog = new BookedCityChangeLog()); }
            set { _bookedCityChangeLog = value; }
        }
        private List<string> _bookedIndex;
        [DataMember(Name = "bookedIndex")]
        public List<string> BookedIndex
        {
            get { return _bookedIndex ?? (_bookedIndex = new List<string>()); }
            set { _bookedIndex = value; }
        }
        private BookedIndexChangeLog _bookedIndexChangeLog;
        [DataMember(Name = "bookedIndexChangeLog")]
        public BookedIndexChangeLog BookedIndexChangeLog
        {
            get { return _bookedIndexChangeLog ?? (_bookedIndexChangeLog = new BookedIndexChangeLog()); }
            set { _bookedIndexChangeLog = value; }
        }
    }

    /// <summary>
    /// Ids of cities added to and deleted from the booked list, kept as two separate lists.
    /// </summary>
    [DataContract]
    public class BookedCityChangeLog
    {
        private List<string> _addCity;
        [DataMember(Name = "addCity")]
        public List<string> AddCity
        {
            get { return _addCity ?? (_addCity = new List<string>()); }
            set { _addCity = value; }
        }
        private List<string> _deleteCity;
        [DataMember(Name = "deleteCity")]
        public List<string> DeleteCity
        {
            get { return _deleteCity ?? (_deleteCity = new List<string>()); }
            set { _deleteCity = value; }
        }
    }
    /// <summary>
    /// Same shape as BookedCityChangeLog, for booked indexes.
    /// </summary>
    [DataContract]
    public class BookedIndexChangeLog
    {
        private List<string> _addIndex;
        [DataMember(Name = "addIndex")]
        public List<string> AddIndex
        {
            get { return _addIndex ?? (_addIndex = new List<string>()); }
            set { _addIndex = value; }
        }

        private List<string> _deleteIndex;
        [DataMember(Name = "deleteIndex")]
        public List<string> DeleteIndex
        {
            get { return _deleteIndex ?? (_deleteIndex = new List<string>()); }
            set { _deleteIndex = value; }
        }
    }

    [DataContract]
    public class Location
    {
        /// <summary>
        /// The JSON keys are long and lati, not the C# names; coordinates are stored as strings, so
        /// no numeric format is imposed here.
        /// </summary>
        [DataMember(Name = "long")]
        public String Long = string.Empty;
        [DataMember(Name = "lati")]
        public String Lati = string.Empty;
        /// <summary>
        /// The key IP is uppercase, unlike the other camelCase keys.
        /// </summary>
        [DataMember(Name = "IP")]
        public String IP = string.Empty;
        [DataMember(Name = "countryId")]
        public String CountryId = string.Empty;
        [DataMember(Name = "provinceId")]
        public String ProvinceId = string.Empty;
        [DataMember(Name = "cityId")]
        public String CityId = string.Empty;
        [DataMember(Name = "countyId")]
        public String CountyId = string.Empty;
    }

    [DataContract]
    public class SharedInfo
    {
        [DataMember(Name = "channel")]
        public String Channel = string.Empty;
        [DataMember(Name = "content")]
        public String Content = string.Empty;
    }


    /// <summary>
    /// One counter per ad id; nothing here merges entries with the same AdId, so a list can hold
    /// duplicates.
    /// </summary>
    [DataContract]
    public class AdClickedInfo
    {
        [DataMember(Name = "adId")]
        public String AdId = string.Empty;
        [DataMember(Name = "count")]
        public int Count = 0;
    }

    /// <summary>
    /// Name, duration and count for a page, the same three fields as Item; the unit of Duration is
    /// not fixed by this code.
    /// </summary>
    [DataContract]
    public class PageViewInfo
    {
        private string _pageName = string.Empty;
        [DataMember(Name = "pageName")]
        public string PageName
        {
            get { return this._pageName; }
            set { this._pageName = value; }
        }
        private int _duration = 0;
        [DataMember(Name = "duration")]
        public int Duration
        {
            get { return this._duration; }
            set { this._duration = value; }
        }
        private int _count = 0;
        [DataMember(Name = "count")]
        public int Count
        {
            get { return this._count; }
            set { this._count = value; }
        }
    }

    /// <summary>
    /// User settings; the nested objects and lists are created on first read, while the string
    /// options default to empty and the switches to false.
    /// </summary>
    [DataContract]
    public class Settings
    {
        private DataDisplay _dataDisplay;
        [DataMember(Name = "dataDisplay")]
        public DataDisplay DataDisplay
        {
            get { return _dataDisplay ?? (_dataDisplay = new DataDisplay()); }
            set { _dataDisplay = value; }
        }
        [DataMember(Name = "animation")]
        public Boolean Animation = false;
        [DataMember(Name = "sound")]
        public Boolean Sound = false;
        [DataMember(Name = "openGPS")]
        public Boolean OpenGPS = false;
        private List<string> _myCity;
        [DataMember(Name = "myCity")]
        public List<string> MyCity
        {
            get { return _myCity ?? (_myCity = new List<string>()); }
            set { _myCity = value; }
        }
        private List<string> _index;
        [DataMember(Name = "index")]
        public List<string> Index
        {
            get { return _index ?? (_index = new List<string>()); }
            set { _index = value; }
        }
        private ReceiveWarningMode _receiveWarningMode;
        [DataMember(Name = "receiveWarningMode")]
        public ReceiveWarningMode ReceiveWarningMode
        {
            get { return _receiveWarningMode ?? (_receiveWarningMode = new ReceiveWarningMode()); }
            set { _receiveWarningMode = value; }
        }
        private WarningCategoryAndTime _warningCategoryAndTime;
        [DataMember(Name = "warningCategoryAndTime")]
        public WarningCategoryAndTime WarningCategoryAndTime
        {
            get { return _warningCategoryAndTime ?? (_warningCategoryAndTime = new WarningCategoryAndTime()); }
            set { _warningCategoryAndTime = value; }
        }
        [DataMember(Name = "tempUnit")]
        public String TempUnit = string.Empty;
        [DataMember(Name = "updateMode")]
        public String UpdateMode = string.Empty;
        [DataMember(Name = "widgetSize")]
        public String WidgetSize = string.Empty;
        [DataMember(Name = "provinceId")]
        public String ProvinceId = string.Empty;
        [DataMember(Name = "stageVersion")]
        public String StageVersion = string.Empty;
    }

    /// <summary>
    /// WarningTime is a plain string, empty by default; the categories are a list created on first
    /// read.
    /// </summary>
    [DataContract]
    public class WarningCategoryAndTime
    {
        private string _warningTime = string.Empty;
        [DataMember(Name = "warningTime")]
        public string WarningTime
        {
            get { return _warningTime; }
            set { _warningTime = value; }
        }
        private List<string> _warningCategory;
        [DataMember(Name = "warningCategory")]
        public List<string> WarningCategory
        {
            get { return _warningCategory ?? (_warningCategory = new List<string>()); }
            set { _warningCategory = value; }
        }
    }

    /// <summary>
    /// Two display switches, serialized as constellation and almanac, both false by default.
    /// </summary>
    [DataContract]
    public class DataDisplay
    {
        [DataMember(Name = "constellation")]
        public Boolean constellation = false;
        [DataMember(Name = "almanac")]
        public Boolean almanac = false;
    }

    /// <summary>
    /// Two delivery switches for warnings, both false by default.
    /// </summary>
    [DataContract]
    public class ReceiveWarningMode
    {
        [DataMember(Name = "sms")]
        public Boolean sms = false;
        [DataMember(Name = "push")]
        public Boolean push = false;
    }

    /// <summary>
    /// Groups item statistics under one province id; Item holds the entries.
    /// </summary>
    [DataContract]
    public class ItemViewInfo
    {
        private string _provinceId = string.Empty;
        [DataMember(Name = "provinceId")]
        public string ProvinceId
        {
            get { return this._provinceId; }
            set { this._provinceId = value; }
        }
        private List<Item> _item;
        [DataMember(Name = "item")]
        public List<Item> Item
        {
            get { return _item ?? (_item = new List<Item>()); }
            set { _item = value; }
        }
    }

    /// <summary>
    /// One named item's duration and count, both 0 until set.
    /// </summary>
    [DataContract]
    public class Item
    {
        private string _itemName = string.Empty;
        [DataMember(Name = "itemName")]
        public string ItemName
        {
            get { return this._itemName; }
            set { this._itemName = value; }
        }
        private int _duration = 0;
        [DataMember(Name = "duration")]
        public int Duration
        {
            get { return this._duration; }
            set { this._duration = value; }
        }
        private int _count = 0;
        [DataMember(Name = "count")]
        public int Count
        {
            get { return this._count; }
            set { this._count = value; }
        }
    }
}
