/*
 * Describes an ad picture, its click target, and how that link resolves.
 */
namespace Weather.Mobile.ViewModels.ViewEntity
{
    using System;

    public class AdViewEntry
    {
        public string PicPath { get; set; }

        public string PicClickLink { get; set; }

        public UriKind LinkUriKind { get; set; }
    }
}
