// Stand-in for Zenject's ModestTree.LinqExtensions: small LINQ helpers shipped with Zenject (IsEmpty on any sequence, strings included).
using System.Collections.Generic;
using System.Linq;

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable)
        {
            return !enumerable.Any();
        }
    }
}
