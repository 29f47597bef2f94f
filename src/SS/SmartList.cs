using UnityEngine;
using System.Collections.Generic;

namespace SS
{
    // contains functions to extend functionality of a list. They also optimize CPU usage and garbage creation
    public class SmartList<T> where T : class
    {
        /// <summary>
        /// Empty method with no callers in this file.
        /// </summary>
        public static void Dummy() { }

        // optimized version of contains
        public static bool Contains(List<T> list, T item)
        {
            return IndexOf(list, item) > -1;
        }

        // optimized version of IndexOf
        public static int IndexOf(List<T> list, T item)
        {
            // Caches Count and loops by index instead of calling List.IndexOf.
            int cnt = list.Count;
            for (int i = 0; i < cnt; ++i)
                if (list[i] == item)
                    return i;
            return -1;
        }

        // optimized version of remove
        public static bool Remove(List<T> list, T item)
        {
            int idx = IndexOf(list, item);

            if (idx == -1)
                return false;
            list.RemoveAt(idx);
            return true;
        }
    }
}
