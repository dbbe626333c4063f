/*
 * A key-to-list dictionary whose lists are created on the first add for a key. When the
 * constructor flag is set, a value already present in that key's list is not added again. Removing
 * the last value from a key's list also removes the key.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PelneZa.Extensions
{
    public class DictionaryOfList<TKey, TValue> : Dictionary<TKey, List<TValue>>
    {
        /// <summary>
        /// Fixed at construction; when true, AddOrUpdate skips a value already in that key's list.
        /// </summary>
        private readonly bool skipDuplicateValues;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DictionaryOfList(bool skipDuplicateValues) => this.skipDuplicateValues = skipDuplicateValues;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DictionaryOfList(IEqualityComparer<TKey> comparer, bool skipDuplicateValues)
            : base(comparer) => this.skipDuplicateValues = skipDuplicateValues;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddOrUpdate(TKey key, TValue value)
        {
            if (this.ContainsKey(key))
            {
                // Contains scans the list with default equality, so each add costs time
                // proportional to the list's length.
                if (this.skipDuplicateValues && this[key].Contains(value))
                    return;

                this[key].Add(value);
            }
            else
            {
                this.Add(key, new List<TValue> { value });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddOrUpdate(TKey key, IEnumerable<TValue> values)
        {
            if (values == null)
                return;

            foreach (var value in values)
            {
                // Each value goes through the single-value add, so the duplicate rule also applies
                // inside the batch: with the flag on, [1,1,2] for a new key stores [1,2].
                this.AddOrUpdate(key, value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RemoveValueAndListIfEmtpy(TKey key, TValue value)
        {
            if (this.ContainsKey(key) == false)
                return false;

            // The key is removed once its list is empty, even when value was not found in it.
            bool result = this[key].Remove(value);
            if (this[key].Count == 0)
                this.Remove(key);
            return result;
        }
    }
}
