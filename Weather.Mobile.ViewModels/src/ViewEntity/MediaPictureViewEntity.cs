/*
 * Pairs a release time with file paths keyed by string.
 */
using System.Collections.Generic;

namespace Weather.Mobile.ViewModels.ViewEntity
{
    public class MediaPictureViewEntity
    {
        public string ReleaseTime { get; set; }

        public Dictionary<string, string> FilePaths { get; set; }
    }
}
