// Stand-in for UIWidgets' ObservableList: a real list that raises change events when it or (when observed) its
// items change, and keeps itself sorted while Comparison is set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace UIWidgets
{
    public class ObservableList<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> items;
        private readonly bool observeItems;
        private Comparison<T> comparison;
        private bool sorting;

        public ObservableList(bool observeItems = true)
        {
            this.observeItems = observeItems;
            items = new List<T>();
        }

        public ObservableList(IEnumerable<T> items, bool observeItems = true)
        {
            this.observeItems = observeItems;
            this.items = new List<T>(items);
            foreach (var item in this.items)
            {
                Observe(item);
            }
        }

        /// <summary>The list or one of its items changed.</summary>
        public event OnChange OnChange;

        /// <summary>Items were added, removed, replaced or reordered.</summary>
        public event OnChange OnCollectionChange;

        /// <summary>An observed item raised PropertyChanged.</summary>
        public event OnChange OnCollectionItemChange;

        /// <summary>When set, the list is sorted with it now and after every change.</summary>
        public Comparison<T> Comparison
        {
            get { return comparison; }
            set
            {
                comparison = value;
                if (comparison != null)
                {
                    CollectionChanged();
                }
            }
        }

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get { return items[index]; }
            set
            {
                Unobserve(items[index]);
                items[index] = value;
                Observe(value);
                CollectionChanged();
            }
        }

        public void Add(T item)
        {
            items.Add(item);
            Observe(item);
            CollectionChanged();
        }

        public void AddRange(IEnumerable<T> newItems)
        {
            foreach (var item in newItems)
            {
                items.Add(item);
                Observe(item);
            }

            CollectionChanged();
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            Observe(item);
            CollectionChanged();
        }

        public bool Remove(T item)
        {
            if (!items.Remove(item))
            {
                return false;
            }

            Unobserve(item);
            CollectionChanged();
            return true;
        }

        public void RemoveAt(int index)
        {
            Unobserve(items[index]);
            items.RemoveAt(index);
            CollectionChanged();
        }

        public void Clear()
        {
            foreach (var item in items)
            {
                Unobserve(item);
            }

            items.Clear();
            CollectionChanged();
        }

        public void Sort(Comparison<T> sortComparison)
        {
            items.Sort(sortComparison);
            CollectionChanged();
        }

        public bool Contains(T item) => items.Contains(item);

        public int IndexOf(T item) => items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        public List<T> ToList() => new List<T>(items);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        private void CollectionChanged()
        {
            if (sorting)
            {
                return;
            }

            if (comparison != null)
            {
                sorting = true;
                items.Sort(comparison);
                sorting = false;
            }

            OnCollectionChange?.Invoke();
            OnChange?.Invoke();
        }

        private void Observe(T item)
        {
            if (observeItems && item is INotifyPropertyChanged observable)
            {
                observable.PropertyChanged += ItemChanged;
            }
        }

        private void Unobserve(T item)
        {
            if (observeItems && item is INotifyPropertyChanged observable)
            {
                observable.PropertyChanged -= ItemChanged;
            }
        }

        private void ItemChanged(object sender, PropertyChangedEventArgs e)
        {
            OnCollectionItemChange?.Invoke();
            OnChange?.Invoke();
        }
    }
}
