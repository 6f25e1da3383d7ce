// Stand-in for BugReporter's Utils extensions: ForEach over any sequence (used on the Tab arrays of the Training Manager editor panels).
using System;
using System.Collections.Generic;

namespace BugReporter.Utils
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
