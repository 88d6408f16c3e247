using System.Collections.Generic;
using System.Linq;

namespace Weather.Mobile.Core.Helpers
{
    public static class EnumerableHelper
    {
        /// <summary>
        /// The sequence with the item appended.
        /// </summary>
        public static IEnumerable<T> Add<T>(IEnumerable<T> source, T item)
        {
            return source.Concat(new[] { item });
        }

        /// <summary>
        /// The sequence with the element at index replaced by the item.
        /// </summary>
        public static IEnumerable<T> Update<T>(this IEnumerable<T> source, int index, T item)
        {
            return source.Select((element, i) => i == index ? item : element);
        }
    }
}
