/*
 * Inserts items into a List already kept in ascending order. The ends are checked first, and
 * binary search is used only for items that fall strictly inside. Order comes from the item's own
 * CompareTo or from a supplied comparer; on an unsorted list the insert position is undefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace belvaRix.Contracts.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// A list of *sorted* (!!!) items. This is twice as fast as List.Sort() if the
        /// list is mostly sorted (ie only a few items need to be inserted at the proper position).
        /// </summary>
        public static void AddSorted<T>(this List<T> lst, T item) where T : IComparable<T>
        {
            if (lst.Count == 0)
            {
                lst.Add(item);
                return;
            }

            // An item not smaller than the last goes on the end, so an equal item lands after the
            // existing equals: adding 5 to [1,3,5] gives [1,3,5,5].
            if (lst[lst.Count - 1].CompareTo(item) <= 0)
            {
                lst.Add(item);
                return;
            }

            // An item not larger than the first goes to the front, so adding 1 to [1,3,5] gives
            // [1,1,3,5].
            if (lst[0].CompareTo(item) >= 0)
            {
                lst.Insert(0, item);
                return;
            }

            // BinarySearch returns the index of a match, or the complement of the first larger
            // element's index when there is none. Adding 4 to [1,3,5] yields ~2, so 4 is inserted
            // at index 2.
            int index = lst.BinarySearch(item);

            if (index < 0)
                index = ~index;

            lst.Insert(index, item);
        }

        /// <summary>
        /// Same steps as the overload above, ordered by cmp instead. cmp must define the order the
        /// list is already sorted by.
        /// </summary>
        public static void AddSorted<T>(this List<T> lst, T item, IComparer<T> cmp)
        {
            if (lst.Count == 0)
            {
                lst.Add(item);
                return;
            }

            if (cmp.Compare(lst[lst.Count - 1], item) <= 0)
            {
                lst.Add(item);
                return;
            }

            if (cmp.Compare(lst[0], item) >= 0)
            {
                lst.Insert(0, item);
                return;
            }

            int index = lst.BinarySearch(item, cmp);

            if (index < 0)
                index = ~index;

            lst.Insert(index, item);
        }

        /// <summary>
        /// True for a null sequence or one with no elements; Any may begin enumerating a lazy
        /// sequence.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }
    }
}
