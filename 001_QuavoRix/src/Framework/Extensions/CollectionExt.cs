using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Helpers on arrays and lists. Index reads are safe: an index outside the array (or a null
/// array) gives the default instead of throwing.
/// </summary>
public static class CollectionExt
{
    /// <summary>The indexes of the items, biggest value first (equal values keep their order).</summary>
    public static List<int> SortedIndexes<T>(this T[] items) where T : IComparable<T> {
        return Enumerable.Range(0, items.Length).OrderByDescending(i => items[i]).ToList();
    }

    /// <summary>The items from start up to and including end (to the last item when no end is given).</summary>
    public static T[] SubArray<T>(this T[] items, int start, int end = int.MaxValue) {
        end = Math.Min(end, items.Length - 1);
        return start > end ? new T[0] : items.Skip(start).Take(end - start + 1).ToArray();
    }

    public static T GetSafe<T>(this IList<T> items, int i) {
        return items != null && i >= 0 && i < items.Count ? items[i] : default(T);
    }

    /// <summary>True when i is an index of the array and its item is not null.</summary>
    public static bool HasItem<T>(this IList<T> items, int i) {
        if (items == null || i < 0 || i >= items.Count) return false;
        object item = items[i];
        return item is UnityEngine.Object o ? o != null : item != null;
    }

    /// <summary>Puts item at index, moving the later items one place on; the array keeps its length, so the last item drops out.</summary>
    public static void Insert<T>(this T[] items, T item, int index) {
        if (index < 0 || index >= items.Length) return;
        Array.Copy(items, index, items, index + 1, items.Length - index - 1);
        items[index] = item;
    }

    public static bool Contains<T>(this T[] items, T item) {
        return items != null && Array.IndexOf(items, item) >= 0;
    }

    public static void ForEachItem<T>(this IEnumerable<T> items, Action<T> action) {
        foreach (T item in items) action(item);
    }

    public static int GetSum(this int[] items) { return items.Sum(); }

    public static double GetSum(this double[] items) { return items.Sum(); }

    /// <summary>"[a, b, c]"</summary>
    public static string GetDump(this IEnumerable items) {
        return "[" + GetDumpFormatted(items) + "]";
    }

    /// <summary>"a, b, c"</summary>
    public static string GetDumpFormatted(this IEnumerable items) {
        return items == null ? "null" : string.Join(", ", items.Cast<object>().Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)));
    }

    public static string[] ToStringArray(this IEnumerable<double> items) {
        return items.Select(d => d.ToString(CultureInfo.InvariantCulture)).ToArray();
    }
}
