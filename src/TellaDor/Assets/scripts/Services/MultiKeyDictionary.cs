namespace TellaDor.Services
{
    using System.Collections.Generic;

    /// <summary>
    /// A dictionary whose values are found by either of two keys.
    /// </summary>
    public class MultiKeyDictionary<TKey1, TKey2, TValue>
    {
        private readonly Dictionary<TKey1, TValue> byFirst = new Dictionary<TKey1, TValue>();
        private readonly Dictionary<TKey2, TValue> bySecond = new Dictionary<TKey2, TValue>();
        private readonly Dictionary<TKey2, TKey1> firstBySecond = new Dictionary<TKey2, TKey1>();
        private readonly Dictionary<TKey1, TKey2> secondByFirst = new Dictionary<TKey1, TKey2>();

        public void Add(TKey1 key1, TKey2 key2, TValue value)
        {
            byFirst.Add(key1, value);
            bySecond.Add(key2, value);
            firstBySecond.Add(key2, key1);
            secondByFirst.Add(key1, key2);
        }

        public TValue this[TKey1 key]
        {
            get { return byFirst[key]; }
        }

        public TValue this[TKey2 key]
        {
            get { return bySecond[key]; }
        }

        /// <summary>The first key that was added with this second key.</summary>
        public bool TryGetFirstKey(TKey2 key, out TKey1 first)
        {
            return firstBySecond.TryGetValue(key, out first);
        }

        /// <summary>The second key that was added with this first key.</summary>
        public TKey2 GetSecondKey(TKey1 key)
        {
            return secondByFirst[key];
        }

        public void Clear()
        {
            byFirst.Clear();
            bySecond.Clear();
            firstBySecond.Clear();
            secondByFirst.Clear();
        }
    }
}
