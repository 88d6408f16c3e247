/*
 * Holds a city's media for binding: radar and cloud picture sets, a paged news list and a video
 * page address. PropertyChange loads everything for CityNum through WeatherMediaFactory. Only when
 * the result names a city does it store the result in Media and rebuild each bound property from
 * it. UpdateNews later appends further news pages to the same collection. Both keep a single
 * more-link entry at the end of News whenever another page may be loaded, and the setters raise
 * change notification for the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;
using ImageTools.Helpers;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;

namespace Weather.Mobile.ViewModels.ViewModel.Media
{
    /// <summary>
    /// Registers these types with the data contract serializer so it can read them back when this
    /// view model is deserialized.
    /// </summary>
    [KnownType(typeof(WeatherTrendPicture))]
    [KnownType(typeof(Video))]
    [DataContract]
    public class WeatherMediaViewModel: WeatherViewModelBase
    {

        private MediaPictureViewEntity _clouds;
        private MediaPictureViewEntity _radars;
        private string _CurrentPageNum;
        private string _AllPageCount;
        private ObservableCollection<News> _news;
        private string _videoPageUri;

        [DataMember]
        public WeatherMedia Media { get; set; }
        /// <summary>
        /// Starts the bound properties as empty objects rather than null, so the view can bind
        /// before anything is loaded.
        /// </summary>
        public WeatherMediaViewModel()
        {
            Clouds = new MediaPictureViewEntity();
            Radars = new MediaPictureViewEntity();
            News = new ObservableCollection<News>();
            VideoPageUri = "";

        }

        public override async Task<bool> PropertyChange()
        {
            var media = await WeatherMediaFactory.CreateWeatherMedia(CityNum); 
            // A null result fails the type test, and a result with no city is also rejected. In
            // both cases Media and the bound properties keep their previous values and false is
            // returned.
            if (media is WeatherMedia)
            {
                if (media.City != null)
                {
                    Media = media;
                    // The Change methods below all read Media, so it has to be assigned before
                    // they run.
                    ChangeRadarPicture();
                    ChangeCloudPicture();
                    ChangeNews();
                    ChangeVideoPageUri();
                    return true;
                }
            }
            return false;
        }

        public async Task<bool> UpdateNews(int pageNum)
        {
            News = News ?? new ObservableCollection<Models.News>();
            var news = await WeatherMediaFactory.CreateNews(CityNum, pageNum);
            if (news is NewsCollections)
            {
                // MoreLinkEntity builds a new object on every read, so the old link is found by
                // its field values rather than by reference. It is removed before the new page is
                // appended, so that the link ends up last again.
                var more = News.FirstOrDefault(x => x.Id == "" && x.Title == "更多");
                if (more != null)
                {
                    News.Remove(more);
                }
                AllPageCount = news.PageCount;
                CurrentPageNum = news.CurrentPageNum;
                News.AddRange(news.Newses);
                // int.Parse throws if either page value is null or not numeric.
                var curPage = int.Parse(CurrentPageNum);
                var allPage = int.Parse(AllPageCount);
                // Loading stops after ten pages whatever the server reports. With PageCount "15"
                // and CurrentPageNum "3", allPage becomes 10 and the link is added; once
                // CurrentPageNum reaches "10" it is not.
                if ( allPage> 10)
                {
                    allPage = 10;
                }
                if (curPage < allPage)
                {
                    News.Add(MoreLinkEntity);
                }
                return true;
            }

            return false;
        }

        public News MoreLinkEntity {get { return new News() { Id="",Title="更多"};} }

        /// <summary>
        /// A missing or empty list leaves the previous Radars in place. Otherwise ReleaseTime comes
        /// from the first picture and FilePaths maps each picture's time to its file; ToDictionary
        /// throws if two pictures share a time.
        /// </summary>
        private void ChangeRadarPicture()
        {
            var entities = Media.WeatherCityRadarPictures;
            if (entities == null || entities.Count == 0)
            {
                return;
            }
            Radars = new MediaPictureViewEntity{
                ReleaseTime = entities[0].Time,
                FilePaths=entities.ToDictionary(c=>c.Time,c=>c.FilePath)
            };
        }

        /// <summary>
        /// Same rule as the radar pictures: keep the old set on an empty list, and key the file
        /// paths by time, which must be unique.
        /// </summary>
        private void ChangeCloudPicture()
        {
            var entities = Media.WeatherCloudPictures;
            if (entities==null||entities.Count==0)
            {
                return;
            }
            Clouds = new MediaPictureViewEntity
                     {
                         ReleaseTime = entities[0].Time,
                         FilePaths = entities.ToDictionary(c => c.Time, c => c.FilePath)
                     };
        }

        /// <summary>
        /// Replaces News with the first page carried in Media, unlike UpdateNews, which appends.
        /// Here the more-link depends on the server's IsNext flag rather than the ten-page limit.
        /// </summary>
        private void ChangeNews()
        {
            
            if (Media.News==null)
            {
                return;
            }
            News = new ObservableCollection<News>(Media.News.Newses);
            AllPageCount = Media.News.PageCount;
            CurrentPageNum = Media.News.CurrentPageNum;
            if (Media.News.IsNext == Visibility.Visible)
            {
                News.Add(MoreLinkEntity);
            }
        }

        private void ChangeVideoPageUri()
        {
            VideoPageUri = Media.VideoPageUri;
        }

        [DataMember]
        public MediaPictureViewEntity Clouds
        {
            get { return _clouds; }
            set
            {
                _clouds = value;
                OnPropertyChanged("Clouds");
            }
        }

        [DataMember]
        public MediaPictureViewEntity Radars
        {
            get { return _radars; }
            set { _radars = value;
            OnPropertyChanged("Radars");

            }
        }

        [DataMember]
        public string CurrentPageNum
        {
            get { return _CurrentPageNum; }
            set { _CurrentPageNum = value;
            OnPropertyChanged("CurrentPageNum");
            }
        }
    
         [DataMember]
         public string AllPageCount
         {
             get { return _AllPageCount; }
             set { _AllPageCount = value;
             OnPropertyChanged("AllPageCount");
             }
         }

         [DataMember]
        public ObservableCollection<News> News
         {
             get { return _news; }
             set
             {
                 // Only a new collection reference raises the News notification; items added to
                 // the existing collection are reported by ObservableCollection itself.
                 if (_news != value)
                 {
                     _news = value;
                     OnPropertyChanged("News");
                 }
             }
         }

         [DataMember]
        public string VideoPageUri { get {return _videoPageUri;} 
        set {if (_videoPageUri != value)
                {
                    _videoPageUri = value;
                    OnPropertyChanged("VideoPageUri");
                }}}
    }
}
