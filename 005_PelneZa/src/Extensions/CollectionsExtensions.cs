/*
 * Extension methods that bulk-add, bulk-remove, group and query HashSet, List, Queue, Stack and
 * dictionary instances. Most bulk methods treat a null input sequence as nothing to do and return
 * early; only a few also tolerate a null target collection. The grouping builders
 * (ToDictionaryOfList, ToDictionaryOfHashSet and the immutable and concurrent variants) skip items
 * whose key is null. They send each remaining item through the AddOrUpdate overloads defined
 * further down, which create a key's list or set on first use and append afterwards. SetItems and
 * the List RemoveRange rely on IsEmpty and ToHashSet from this same class.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PelneZa.Extensions
{
    public static class CollectionsExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetItems<T>(this HashSet<T> hashSet, IEnumerable<T> items)
        {
            // Replaces the set's whole content: a null or empty items only clears, otherwise Clear
            // then UnionWith, so duplicates collapse; set {1,2} with items [2,3,3] becomes {2,3}.
            // A lazy items sequence is enumerated twice, once by IsEmpty and once by UnionWith.
            if (items == null || items.IsEmpty())
                hashSet.Clear();
            else
            {
                hashSet.Clear();
                hashSet.UnionWith(items);
            }
        }

        /// <summary>
        /// Adds items that are not already in the set; a null items leaves the set unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddRange<T>(this HashSet<T> hashSet, IEnumerable<T> items)
        {
            if (items == null)
                return;

            hashSet.UnionWith(items);
        }

        /// <summary>
        /// Writes through the indexer rather than Add, so a key already present is overwritten
        /// instead of throwing: {a:1} plus [(a,2),(b,3)] gives {a:2,b:3}. A later duplicate in the
        /// input wins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, ICollection<KeyValuePair<TKey, TValue>> collection)
        {
            if (collection == null)
                return;

            foreach (var item in collection)
                dictionary[item.Key] = item.Value;
        }

        /// <summary>
        /// Same overwrite rule as the ICollection overload; a List or array of pairs binds to that
        /// more specific overload, and both give the same result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> collection)
        {
            if (collection == null)
                return;

            foreach (var item in collection)
                dictionary[item.Key] = item.Value;
        }

        /// <summary>
        /// Item1 is the key and Item2 the value, with the same overwrite rule, so a later tuple
        /// with a repeated key replaces the earlier one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, List<Tuple<TKey, TValue>> collection)
        {
            if (collection == null)
                return;

            foreach (var item in collection)
                dictionary[item.Item1] = item.Item2;
        }

        /// <summary>
        /// Gives every key the same value, overwriting existing entries: keys [x,y] with value 0
        /// give x:0 and y:0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys, TValue value)
        {
            if (keys == null)
                return;

            foreach (var key in keys)
                dictionary[key] = value;
        }

        /// <summary>
        /// Cast views each element of the non-generic collection as object so it can be unioned in,
        /// with equality by the elements' own Equals and GetHashCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddRange(this HashSet<object> hashSet, ICollection collection)
        {
            if (collection == null)
                return;

            hashSet.UnionWith(collection.Cast<object>());
        }

        /// <summary>
        /// Counts only removals that actually happened, so a repeated or missing item adds nothing:
        /// set {1,2} with items [1,1,3] returns 1 and leaves {2}.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveRange<T>(this HashSet<T> hashSet, IEnumerable<T> items)
        {
            if (items == null)
                return 0;

            int count = 0;
            foreach (var item in items)
            {
                if (hashSet.Remove(item))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// With exactly one item, only its first occurrence is removed (List.Remove). With more
        /// items, every occurrence of any of them is removed via RemoveAll. For list [1,2,1], items
        /// [1] returns 1 and leaves [2,1], while items [1,3] returns 2 and leaves [2].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveRange<T>(this List<T> list, IEnumerable<T> items)
        {
            if (items == null || list == null)
                return 0;

            // Materialised once so the length test and the lookup set do not enumerate a lazy
            // sequence twice.
            var array = items.ToArray();

            if (array.Length == 1)
            {
                return list.Remove(array[0]) ? 1 : 0;
            }

            var hashset = array.ToHashSet();
            // Reached with an empty items array; returns 0 without scanning the list.
            if (hashset.IsEmpty())
                return 0;

            // The hash set makes each membership test constant-time instead of a scan of the
            // items.
            var result = list.RemoveAll(x => hashset.Contains(x));
            return result;
        }

        /// <summary>
        /// Enqueues in input order, so the first item is the first to be dequeued; a null items is
        /// a no-op.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items)
        {
            if (items == null)
                return;

            foreach (var item in items)
                queue.Enqueue(item);
        }

        /// <summary>
        /// Pushes in input order, so the last item ends on top: pushing [1,2,3] makes the next Pop
        /// return 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PushRange<T>(this Stack<T> stack, IEnumerable<T> items)
        {
            if (items == null)
                return;

            foreach (var item in items)
                stack.Push(item);
        }

        /// <summary>
        /// Null counts as empty; Any stops at the first element but still starts an enumeration of
        /// a lazy sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEmpty<T>(this IEnumerable<T> collection) => collection == null || !collection.Any();

        /// <summary>
        /// Exact negation of IsEmpty: false for null, true once one element exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNotEmpty<T>(this IEnumerable<T> collection) => collection != null && collection.Any();

        /// <summary>
        /// Calls onValueFound only when the key exists and returns whether it was found. The result
        /// is false for a null dictionary or a missing key, and true for a found key even when the
        /// callback is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool OnValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Action<TValue> onValueFound)
        {
            if (dictionary == null || dictionary.TryGetValue(key, out var value) == false)
                return false;

            onValueFound?.Invoke(value);
            return true;
        }

        /// <summary>
        /// True only when both sequences are non-null and share an element by default equality; Any
        /// stops at the first common element found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsAnyElementsFrom<T>(this IEnumerable<T> collection, IEnumerable<T> other)
            => collection != null && other != null && collection.Intersect(other).Any();

        /// <summary>
        /// A null source throws from the HashSet constructor, unlike the selector overloads below,
        /// which return null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> objects) => new HashSet<T>(objects);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> objects, IEqualityComparer<T> comparer) => new HashSet<T>(objects, comparer);

        /// <summary>
        /// Projects each object before building the set, so equal projections collapse: ages
        /// [30,30,41] give {30,41}. A null source yields null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HashSet<T> ToHashSet<T, TObj>(this IEnumerable<TObj> objects, Func<TObj, T> selector)
            => objects?.Select(selector).ToHashSet();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HashSet<T> ToHashSet<T, TObj>(this IEnumerable<TObj> objects, Func<TObj, T> selector, IEqualityComparer<T> comparer)
            => objects?.Select(selector).ToHashSet(comparer);

        /// <summary>
        /// Flattens every key's list into one new list in the dictionary's enumeration order, so
        /// items added to the stored lists afterwards do not appear in it; a null dictionary yields
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<TValue> GetValues<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary)
            => dictionary?.Values.SelectMany(x => x).ToList();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<TValue> GetValues<TKey, TValue>(this ConcurrentDictionary<TKey, List<TValue>> dictionary)
            => dictionary?.Values.SelectMany(x => x).ToList();

        /// <summary>
        /// Returns the stored list itself, not a copy. The result is null for a null or empty
        /// dictionary, a missing key, or an empty list, so {a:[]} with key a also gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<TValue> TryGetCollection<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key)
        {
            return dictionary == null || dictionary.Count == 0
                       ? null
                       : dictionary.TryGetValue(key, out var collection) && collection.Count > 0
                           ? collection
                           : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<TValue> TryGetCollection<TKey, TValue>(this ConcurrentDictionary<TKey, List<TValue>> dictionary, TKey key)
        {
            return dictionary == null || dictionary.Count == 0
                       ? null
                       : dictionary.TryGetValue(key, out var collection) && collection.Count > 0
                           ? collection
                           : null;
        }

        /// <summary>
        /// Groups items by key, keeping input order inside each list: ["ab","ac","b"] keyed by
        /// first letter gives a:[ab,ac] and b:[b]. The comparer, when given, controls key matching.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<TKey, List<TObj>> ToDictionaryOfList<TKey, TObj>(this IEnumerable<TObj> items, Func<TObj, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            var result = comparer is null
                             ? new Dictionary<TKey, List<TObj>>()
                             : new Dictionary<TKey, List<TObj>>(comparer);

            foreach (var item in items)
            {
                var key = keySelector(item);
                // Items with a null key are dropped; for value-type keys this test never skips
                // anything.
                if (key == null) continue;
                // Resolves to the List overload of AddOrUpdate, which appends to the key's list or
                // creates it on first use.
                result.AddOrUpdate(key, item);
            }
            return result;
        }

        /// <summary>
        /// Same grouping, but each list holds valueSelector's result instead of the item itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<TKey, List<TObj>> ToDictionaryOfList<TSource, TKey, TObj>(this IEnumerable<TSource> items, Func<TSource, TKey> keySelector, Func<TSource, TObj> valueSelector, IEqualityComparer<TKey> comparer = null)
        {
            var result = comparer is null
                             ? new Dictionary<TKey, List<TObj>>()
                             : new Dictionary<TKey, List<TObj>>(comparer);

            foreach (var item in items)
            {
                var key = keySelector(item);
                if (key == null) continue;

                var value = valueSelector(item);
                result.AddOrUpdate(key, value);
            }
            return result;
        }

        /// <summary>
        /// A List or array argument binds here rather than to the IEnumerable overload because
        /// IReadOnlyList is more specific; indexing by position gives the same grouping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<TKey, List<TObj>> ToDictionaryOfList<TSource, TKey, TObj>(this IReadOnlyList<TSource> items, Func<TSource, TKey> keySelector, Func<TSource, TObj> valueSelector, IEqualityComparer<TKey> comparer = null)
        {
            var result = comparer is null
                             ? new Dictionary<TKey, List<TObj>>()
                             : new Dictionary<TKey, List<TObj>>(comparer);

            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var key = keySelector(item);
                if (key == null) continue;
                var value = valueSelector(item);
                result.AddOrUpdate(key, value);
            }
            return result;
        }

        /// <summary>
        /// Groups into a mutable dictionary first, then copies it with the same comparer; only the
        /// key-to-list mapping is immutable, and each List value stays changeable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImmutableDictionary<TKey, List<TObj>> ToImmutableDictionaryOfList<TKey, TObj>(this IEnumerable<TObj> items, Func<TObj, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            var dictionary = comparer is null
                                 ? new Dictionary<TKey, List<TObj>>()
                                 : new Dictionary<TKey, List<TObj>>(comparer);

            foreach (var item in items)
            {
                var key = keySelector(item);
                if (key == null) continue;
                dictionary.AddOrUpdate(key, item);
            }
            return dictionary.ToImmutableDictionary(dictionary.Comparer);
        }

        /// <summary>
        /// Builds the grouping in a plain dictionary, then seeds a ConcurrentDictionary from it
        /// with the same comparer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ConcurrentDictionary<TKey, List<TObj>> ToConcurrentDictionaryOfList<TKey, TObj>(this IEnumerable<TObj> items, Func<TObj, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            var dictionary = comparer is null
                                 ? new Dictionary<TKey, List<TObj>>()
                                 : new Dictionary<TKey, List<TObj>>(comparer);

            foreach (var item in items)
            {
                var key = keySelector(item);
                if (key == null) continue;
                dictionary.AddOrUpdate(key, item);
            }
            return new ConcurrentDictionary<TKey, List<TObj>>(dictionary, dictionary.Comparer);
        }

        /// <summary>
        /// Each key's HashSet drops repeated items: ["a","a","b"] grouped by length gives 1:{a,b}.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<TKey, HashSet<TObj>> ToDictionaryOfHashSet<TKey, TObj>(this IEnumerable<TObj> items, Func<TObj, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            var result = comparer is null
                             ? new Dictionary<TKey, HashSet<TObj>>()
                             : new Dictionary<TKey, HashSet<TObj>>(comparer);

            foreach (var item in items)
            {
                var key = keySelector(item);
                if (key == null) continue;
                result.AddOrUpdate(key, item);
            }
            return result;
        }

        /// <summary>
        /// Files an item under every non-null key its selector returns. A null key collection skips
        /// the item, and a key repeated for one item stores it once, so tags [x,x,y] put the item
        /// in x and y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<TKey, HashSet<TObj>> ToDictionaryOfHashSet<TKey, TObj>(this IEnumerable<TObj> items, Func<TObj, IEnumerable<TKey>> keyCollectionSelector, IEqualityComparer<TKey> comparer = null)
        {
            var result = comparer is null
                             ? new Dictionary<TKey, HashSet<TObj>>()
                             : new Dictionary<TKey, HashSet<TObj>>(comparer);

            foreach (var item in items)
            {
                var keys = keyCollectionSelector(item);
                if (keys is null) continue;
                foreach (var key in keys)
                {
                    if (key == null) continue;
                    result.AddOrUpdate(key, item);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the values actually removed, in key order; missing keys are skipped, and a key
        /// listed twice is collected once. A null dictionary or keys yields null rather than an
        /// empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<TValue> RemoveRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys)
        {
            if (dictionary == null || keys == null)
                return null;

            var result = new List<TValue>();

            foreach (var key in keys)
            {
                if (dictionary.TryGetValue(key, out var value) && dictionary.Remove(key))
                    result.Add(value);
            }
            return result;
        }

        /// <summary>
        /// Returns default for a null or empty list, which cannot be told apart from a stored
        /// default value. [5,6] returns 5 and leaves [6].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T RemoveFirst<T>(this IList<T> list)
        {
            if (list == null || list.Count == 0)
                return default;

            var result = list[0];
            list.RemoveAt(0);
            return result;
        }

        /// <summary>
        /// Takes the element at Count - 1: [5,6] returns 6 and leaves [5]; a null or empty list
        /// gives default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T RemoveLast<T>(this IList<T> list)
        {
            if (list == null || list.Count == 0)
                return default;

            var lastIndex = list.Count - 1;
            var result = list[lastIndex];
            list.RemoveAt(lastIndex);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasSingleElement<T>(this IList<T> list) => list != null && list.Count == 1;

        /// <summary>
        /// Returns false both when the key is missing and when the stored value is null or not a
        /// TResult; result is null in both cases.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetValue<TKey, TValue, TResult>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, out TResult result)
            where TValue : class where TResult : class
        {
            result = null;
            bool tryGet = dictionary.TryGetValue(key, out var value);
            if (tryGet == false)
                return false;
            result = value as TResult;
            return result != null;
        }

        /// <summary>
        /// Same outcome as assigning through the indexer: inserts a new key or overwrites an
        /// existing one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
                dictionary[key] = value;
            else
                dictionary.Add(key, value);
        }

        /// <summary>
        /// Appends to the key's list, keeping duplicates, or starts a one-element list for a new
        /// key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (dictionary.TryGetValue(key, out var list))
                list.Add(value);
            else
                dictionary.Add(key, new List<TValue> { value });
        }

        /// <summary>
        /// Replaces an existing list's contents rather than appending, and keeps the same list
        /// instance so other holders see the new contents. A null or empty values leaves the entry
        /// untouched: {a:[1,2]} with [3] gives a:[3], and with [] stays a:[1,2].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, IEnumerable<TValue> values)
        {
            if (values == null)
                return;

            // Copied before any Clear, so passing the key's own stored list as values still works.
            var list = values.ToList();

            if (list.IsEmpty())
                return;

            if (dictionary.ContainsKey(key))
            {
                dictionary[key].Clear();
                dictionary[key].AddRange(list);
            }
            else
                dictionary.Add(key, list);
        }

        /// <summary>
        /// Returns false only when the value was already in the key's set; a new key or a new value
        /// returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddOrUpdate<TKey, TValue>(this Dictionary<TKey, HashSet<TValue>> dictionary, TKey key, TValue value)
        {
            if (dictionary.TryGetValue(key, out var set))
                return set.Add(value);

            dictionary.Add(key, new HashSet<TValue> { value });
            return true;
        }

        /// <summary>
        /// Merges into the existing set instead of replacing it; an empty values still creates an
        /// empty set for a new key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, HashSet<TValue>> dictionary, TKey key, IEnumerable<TValue> values)
        {
            if (values == null)
                return;

            if (dictionary.TryGetValue(key, out var set))
                set.UnionWith(values);
            else
                dictionary.Add(key, new HashSet<TValue>(values));
        }

        /// <summary>
        /// Afterwards the key always maps to an empty set; an existing set is cleared in place
        /// rather than replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearItems<TKey, TValue>(this Dictionary<TKey, HashSet<TValue>> dictionary, TKey key)
        {
            if (dictionary.ContainsKey(key))
                dictionary[key].Clear();
            else
                dictionary.Add(key, new HashSet<TValue>());
        }

        /// <summary>
        /// A missing key starts at 1, so counting ["a","b","a"] gives a:2 and b:1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void IncreaseValue<TKey>(this Dictionary<TKey, int> dictionary, TKey key)
        {
            if (dictionary.ContainsKey(key))
                dictionary[key]++;
            else
                dictionary.Add(key, 1);
        }

        /// <summary>
        /// The key is dropped whenever its set ends up empty. This includes a set already emptied
        /// by ClearItems, where the call returns false but still removes the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RemoveFromHashSet<TKey, TValue>(this Dictionary<TKey, HashSet<TValue>> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key) == false)
                return false;

            bool result = dictionary[key].Remove(value);
            if (dictionary[key].Count == 0)
                dictionary.Remove(key);
            return result;
        }

        /// <summary>
        /// Compares references, since T is a class. A null or empty collection gives true when obj
        /// is null, because LastOrDefault and the null propagation both yield null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLastObject<T>(this IEnumerable<T> collection, T obj) where T : class => collection?.LastOrDefault() == obj;

        /// <summary>
        /// A null list makes the lifted comparison false; index 3 against Count 3 is false and 2 is
        /// true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInBoundsOf(this int value, IList list) => value >= 0 && value < list?.Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInBoundsOf<T>(this int value, IReadOnlyList<T> list) => value >= 0 && value < list?.Count;

        /// <summary>
        /// Same result as IsInBoundsOf: value &lt;= Count - 1 equals value &lt; Count for ints, and
        /// an empty list gives -1, which every non-negative value fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsBetweenFirstAndLastIndex<T>(this int value, IReadOnlyList<T> list) => value >= 0 && value <= list?.Count - 1;

        /// <summary>
        /// Linear search using static object.Equals, so null items match null without throwing;
        /// returns the first matching index, or -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int IndexOf<T>(this IReadOnlyList<T> readOnlyList, T item)
        {
            for (int i = 0; i < readOnlyList.Count; i++)
            {
                if (Equals(readOnlyList[i], item))
                    return i;
            }
            return -1;
        }
    }
}
