/*
 * Keeps a one-to-one mapping that can be read both ways by storing every pair in two dictionaries,
 * one keyed by each side. Every Add writes to both, so lookups by either type stay in step.
 */
using System.Collections.Generic;

namespace TaltaTra.Utility {
    public class BiDictionary<T1, T2> :
        IEnumerable<KeyValuePair<T1, T2>> {

        private readonly Dictionary<T1, T2> dictionary1 = new Dictionary<T1, T2>();
        private readonly Dictionary<T2, T1> dictionary2 = new Dictionary<T2, T1>();

        /// <summary>
        /// If the key is absent, the inner dictionary throws KeyNotFoundException.
        /// </summary>
        public T2 this[T1 key] => dictionary1[key];

        public T1 this[T2 key] => dictionary2[key];

        public bool ContainsKey(T1 key) {
            return dictionary1.ContainsKey(key);
        }

        public bool ContainsKey(T2 key) {
            return dictionary2.ContainsKey(key);
        }

        public void Add(T1 key, T2 value) {
            // Check the value before the first Add, so a duplicate stores nothing in either map.
            if (dictionary2.ContainsKey(value))
                throw new System.ArgumentException("An item with the same value has already been added.");
            // A duplicate key makes this Add throw before dictionary2 is touched, so neither map
            // changes.
            dictionary1.Add(key, value);
            dictionary2.Add(value, key);
        }

        public void Add(T2 key, T1 value) {
            Add(value, key);
        }

        /// <summary>
        /// Enumerates pairs with the T1 side as Key, in dictionary1's order.
        /// </summary>
        public IEnumerator<KeyValuePair<T1, T2>> GetEnumerator() {
            return dictionary1.GetEnumerator();
        }

        System.Collections.IEnumerator
        System.Collections.IEnumerable.GetEnumerator() {
            return dictionary1.GetEnumerator();
        }
    }
}
