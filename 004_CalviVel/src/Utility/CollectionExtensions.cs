using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalviVel.Utility
{
    /// <summary>
    /// The collection helpers the page panel calls (ThumbnailViewModel, TileThumbnailViewModel).
    /// </summary>
    public static class CollectionExtensions
    {
        public static void ForEach<T>(this ObservableCollection<T> items, Action<T> action)
        {
            foreach (T item in new List<T>(items))
                action(item);
        }

        /// <summary>
        /// A new collection of the same items, in order.
        /// </summary>
        public static ObservableCollection<T> ToObservable<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}
