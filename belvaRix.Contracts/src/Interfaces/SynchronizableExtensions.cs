/*
 * Stamps synchronizable objects with a sync status and returns the same object, so calls can be
 * chained. Touch also records the current UTC time, and the collection form applies Touch to every
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace belvaRix.Contracts.Interfaces
{
    public static class SynchronizableExtensions
    {
        public static T Touch<T>(this T i) where T : ISynchronizable
        {
            return Touch(i, SyncStatus.Unknown);
        }

        public static T Touch<T>(this T i, SyncStatus status) where T : ISynchronizable
        {
			if (i == null)
				return default(T);

            i.LastSync = DateTime.UtcNow;
            i.SyncStatus = status;

            return i;
        }

        /// <summary>
        /// Unlike Touch, this sets only the status, to New; LastSync keeps its value.
        /// </summary>
        public static T TouchNew<T>(this T i) where T : ISynchronizable
        {
            if (i == null)
                return default(T);

            i.SyncStatus = SyncStatus.New;

            return i;
        }

        public static IEnumerable<T> TouchCollection<T>(this IEnumerable<T> c) where T : ISynchronizable
        {
            return TouchCollection(c, SyncStatus.Unknown);
        }

        public static IEnumerable<T> TouchCollection<T>(this IEnumerable<T> c, SyncStatus st) where T : ISynchronizable
        {
            // The sequence is materialized once, or reused as is when it is already an array, and
            // that array is returned. Callers therefore see the touched instances rather than
            // re-running a lazy query that would yield fresh, untouched ones.
            var elts = (c as T[]) ?? c?.ToArray();

            // Null input returns null, and empty input returns the empty array.
            if (elts == null || elts.Length == 0)
                return elts;

            foreach (var it in elts)
                it.Touch(st);

            return elts;
        }
    }
}
