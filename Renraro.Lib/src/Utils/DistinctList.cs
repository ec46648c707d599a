/*
 * Keeps items in insertion order in a List, while a HashSet holding the same items answers
 * Contains, so membership checks don't scan the list. Add and AddRange skip null items and items
 * the set already holds. Remove takes an item out of both collections together. DistinctListHelper
 * intersects several integer lists, and ToDistinctList builds a list from any sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Utils
{

    /// <summary>
    /// A list that should have no duplicates contains both a list of the items aswell as a hashset also containing the items for que quick Contains() check.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DistinctList<T> : IEnumerable<T>
    {

        List<T> list;
        HashSet<T> hashSet;

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public DistinctList()
        {
            list = new List<T>();
            hashSet = new HashSet<T>();
        }

        /// <summary>
        /// Creates a list with one item.
        /// </summary>
        /// <param name="item"></param>
        public DistinctList(T item)
            : this()
        {
            Add(item);
        }

        public DistinctList(IEnumerable<T> collection)
            : this()
        {
            AddRange(collection);
        }

        /// <summary>
        /// The comparer governs only the hash set, meaning Contains, Add and Remove. IndexOf goes
        /// to the list and uses the default equality of T.
        /// </summary>
        public DistinctList(IEqualityComparer<T> comparer)
        {
            list = new List<T>();
            hashSet = new HashSet<T>(comparer);
        }

        public DistinctList(IEnumerable<T> collection, IEqualityComparer<T> comparer)
        {
            list = new List<T>();
            hashSet = new HashSet<T>(comparer);
            AddRange(collection);
        }

        public void Add(T item)
        {
            // null is ignored silently and a repeated item is dropped, so adding 'a', 'a' and null
            // leaves Count 1.
            if (item != null && !Contains(item))
            {
                list.Add(item);
                hashSet.Add(item);
            }
        }

        /// <summary>
        /// Add all in the collection.
        /// </summary>
        /// <param name="collection"></param>
        public void AddRange(IEnumerable<T> collection)
        {
            if (collection != null)
            {
                foreach (var item in collection)
                {
                    this.Add(item);
                }
            }
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            if (collection != null)
            {
                foreach (var item in collection)
                {
                    Remove(item);
                }
            }
        }

        public bool Contains(T item)
        {
            var result = hashSet.Contains(item);
            return result;
        }

        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            list.Insert(index, item);
            hashSet.Add(item);
        }

        public void Clear()
        {
            list.Clear();
            hashSet.Clear();
        }

        public void Remove(T item)
        {
            T existing;
            // The stored instance is fetched from the set first, so an item equal only under a
            // custom comparer still removes the element actually held in the list.
            if (hashSet.TryGetValue(item, out existing))
            {
                list.Remove(existing);
                hashSet.Remove(existing);
            }
        }

        /// <summary>
        /// Find the intersection of the two lists
        /// </summary>
        /// <param name="collection"></param>
        public void IntersectWith(IEnumerable<T> collection)
        {
            // A null or empty collection clears this list.
            if (collection != null && collection.Any())
            {
                // The helper uses this list's comparer, so matching follows the same rule as
                // Contains.
                var helperDistinctList = new DistinctList<T>(collection, hashSet.Comparer);
                // Unmatched items are collected into a separate list first, because removing while
                // enumerating this list would throw. For example, [1, 2, 3] against [2, 4] removes
                // 1 and 3 and keeps [2].
                var unmatched = this.Where(item => !helperDistinctList.Contains(item)).ToList();
                this.RemoveRange(unmatched);
            }
            else
            {
                this.Clear();
            }
        }

        public List<T> ToList()
        {
            // Returns a new List, so changes to it don't affect this collection.
            var returnList = new List<T>();
            returnList.AddRange(this.list);
            return returnList;
        }

        //Returns the item at the index.
        public T this[int index]
        {
            get { return list[index]; }
            set
            {
                hashSet.Remove(list[index]);
                list[index] = value;
                hashSet.Add(value);
            }
        }

        /// <summary>
        /// Returns the count of the items in the list.
        /// </summary>
        public int Count
        {
            get { return list.Count; }
        }

        public bool Empty => !list.Any();

        public override string ToString()
        {
            var toReturn = string.Format("Count={0}", Count);
            return toReturn;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the inner list in insertion order. Changing the list during enumeration
            // makes List<T>'s enumerator throw.
            return ((IEnumerable<T>)list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T>)list).GetEnumerator();
        }

        public void RemoveAt(int index)
        {
            // Reads the item at the position, then removes it by value through Remove.
            var item = this[index];
            Remove(item);
        }
    }

    public class DistinctListHelper
    {
        /// <summary>
        /// Skips null lists and returns null when none is non-null. The first non-null list is used
        /// as the starting result as the same instance, and each later list narrows it through LINQ
        /// Intersect into a new DistinctList. For example, [1, 2, 3], null, [2, 3, 5] and [3] give
        /// [3]. Once the result is empty it is returned at once, without looking at the remaining
        /// lists.
        /// </summary>
        public static DistinctList<int> IntersectAllNonNullLists(List<DistinctList<int>> listOfIntegerLists)
        {
            DistinctList<int> resultList = null;
            foreach (var list in listOfIntegerLists)
            {
                if (list != null)
                {
                    if (resultList != null && resultList.Count > 0)
                    {
                        resultList = new DistinctList<int>(resultList.Intersect(list));
                    }
                    else
                    {
                        resultList = list;
                    }

                    if (resultList.Count == 0)
                    {
                        return resultList;
                    }
                }
            }
            return resultList;
        }
    }

    public static class DistinctListExtensionMethods
    {
        /// <summary>
        /// Extension method for transforming an IEnumeralble into a DistinctList of the items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static DistinctList<T> ToDistinctList<T>(this IEnumerable<T> source)
        {
            // Nulls and duplicates are dropped and the order of first occurrences is kept, so 'b',
            // 'a', 'b' gives 'b', 'a'.
            var newDistinctList = new DistinctList<T>(source);
            return newDistinctList;
        }
    }
}
