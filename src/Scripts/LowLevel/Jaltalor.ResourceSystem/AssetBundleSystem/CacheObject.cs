/*
 * Wraps one cached value with the depth it was cached at and counts how often it is read through
 * Retrieve; Enumerate reads it without counting.
 */
using System;
using UnityEngine;

namespace ResourceSystem
{
    public class CacheObject<T>
    {
        public int RetrieveCount { get; private set; }

        private readonly T obj;
        public int Depth { get; private set; }

        /// <summary>
        /// Throws for a null value or a negative depth.
        /// </summary>
        public CacheObject(T obj, int depth = 0)
        {
            if (obj == null)
                throw new ArgumentNullException();
            if (depth < 0)
                throw new ArgumentException();
            this.obj = obj;
            this.Depth = depth;
        }

        public T Retrieve()
        {
            RetrieveCount++;
            return obj;
        }

        public T Enumerate()
        {
            return obj;
        }
    }

}
