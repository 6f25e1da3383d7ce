using System;
using System.Collections.Generic;

namespace Assets.tellador.CommonTools.Utils
{
    /// <summary>
    /// A dictionary that Unity can serialize in an asset (a preset keyed by an enum or a key class).
    /// </summary>
    [Serializable]
    public class SerializeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializeDictionary()
        {
        }

        public SerializeDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }
    }
}
