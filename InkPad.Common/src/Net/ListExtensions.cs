/*
 * Holds a linear search for a short marker sequence inside any indexed list.
 */
using System.Collections.Generic;

namespace InkPad.Common.Net
{
    public static class ListExtensions
    {
        /// <summary>
        /// 查找标记第一次完整出现的位置，没有（或标记为空）时返回 null
        /// </summary>
        public static int? SearchMark<T>(this IList<T> source, T[] mark)
        {
            if (source == null || mark == null || mark.Length == 0) return null;
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            // The bound keeps i + j in range. For Count 5 and a mark of length 2, i runs from 0 to
            // 3, and a mark longer than the source runs no iterations and returns null.
            for (int i = 0; i <= source.Count - mark.Length; i++)
            {
                int j = 0;
                while (j < mark.Length && comparer.Equals(source[i + j], mark[j])) j++;
                if (j == mark.Length) return i;
            }
            return null;
        }
    }
}
