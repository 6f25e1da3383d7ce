/*
 * Stores values by string key, each tagged with the depth that was current when it was added.
 * Entries from a nested depth can then be cleared without touching shallower ones. Depth never
 * drops below zero. Reading through the indexer counts a retrieval on the entry, while Values, the
 * current-depth views and GetEnumerable read without counting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ResourceSystem
{
    public class CacheCollection<T>
    {
        private readonly Dictionary<string, CacheObject<T>> cache;
        public int Depth { get; private set; }

        public CacheCollection()
        {
            cache = new Dictionary<string, CacheObject<T>>();
            Depth = 0;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key and counts a retrieval when the key is
        /// found.
        /// </summary>
        public T this[string key]
        {
            get
            {
                return cache[key].Retrieve();
            }
        }

        public void SetDepthInRoot()
        {
            Depth = 0;
        }

        public void IncreaseDepth()
        {
            ++Depth;
        }

        public void DecreaseDepth()
        {
            // For example, a Depth of 0 stays 0 instead of becoming -1.
            Depth = Mathf.Max(0, Depth-1);
        }

        public int Count
        {
            get
            {
                return cache.Count;
            }
        }
        
        /// <summary>
        /// Throws when the key already exists (Dictionary.Add) or when obj is null (CacheObject).
        /// </summary>
        public void Add(string key, T obj)
        {
            var cacheObject = new CacheObject<T>(obj, Depth);
            cache.Add(key, cacheObject);
        }

        public void Remove(string key)
        {
            cache.Remove(key);
        }

        public bool ContainsKey(string key)
        {
            return cache.ContainsKey(key);
        }

        public int RetrieveCount(string key)
        {
            return cache[key].RetrieveCount;
        }

        public IEnumerable<string> Keys => cache.Keys;
        /// <summary>
        /// These views are lazy and are evaluated again each time they are enumerated.
        /// </summary>
        public IEnumerable<T> Values => cache.Values.Select((CacheObject<T> obj)=> { return obj.Enumerate(); });

        public IEnumerable<string> KeysFromCurrentDepth => PairsFromCurrentDepth().Select(pair => pair.Key);
        public IEnumerable<T> ValuesFromCurrentDepth => PairsFromCurrentDepth().Select(pair => pair.Value.Enumerate());

        /// <summary>
        /// Also resets the depth to the root.
        /// </summary>
        public void Clear()
        {
            SetDepthInRoot();
            cache.Clear();
        }

        public void ClearFromCurrentDepth()
        {
            // The keys are copied with ToArray first, because removing entries while enumerating
            // the dictionary would invalidate the enumerator.
            foreach (var key in KeysFromCurrentDepth.ToArray())
            {
                Remove(key);
            }
        }

        private IEnumerable<KeyValuePair<string, CacheObject<T>>> PairsFromCurrentDepth()
        {
            foreach (var pair in cache)
            {
                // Uses ≥ so deeper entries still left over are included too. For example, with
                // entries at depths 0, 1 and 2 and a Depth of 1, the entries at 1 and 2 are
                // returned.
                if (pair.Value.Depth >= Depth)
                    yield return pair;
            }
        }

        public IEnumerable<KeyValuePair<string, T>> GetEnumerable()
        {
            return cache.Select((pair)=> new KeyValuePair< string, T>(pair.Key, pair.Value.Enumerate()));
        }
        /// <summary>
        /// Exposes the CacheObject wrappers themselves, with their depths and retrieval counts.
        /// </summary>
        public IEnumerable<KeyValuePair<string, CacheObject<T>>> GetRawEnumerable()
        {
            return cache;
        }
    }

    
}
