// Stand-in for ImageTools' collection helper (ImageTools.Helpers): AddRange appends a range of
// items to an ObservableCollection; a null range is refused.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ImageTools.Helpers
{
    public static class Extensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");
            foreach (var item in items)
                collection.Add(item);
        }
    }
}
