using System.Collections.Generic;

namespace TellaDor
{
    /// <summary>
    /// Helpers on collections.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// Removes the null entries of the list, destroyed Unity objects included.
        /// </summary>
        public static void RemoveAllNulls<T>(List<T> list)
        {
            if (list == null)
                return;

            list.RemoveAll(item => ObjectUtil.IsNull(item));
        }
    }
}
