/*
 * Stores each pair twice, in a list that fixes insertion order and in a Dictionary for lookup by
 * key. Add is the only writer, so both hold the same pairs.
 */
using System.Collections;
using System.Collections.Generic;

namespace MapMngr.CopyDB {
	///<summary>Словарь, перечисляющий пары в порядке добавления (порядок колонок таблицы)</summary>
	public class OrderedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> {
		private readonly List<KeyValuePair<TKey, TValue>> items = new List<KeyValuePair<TKey, TValue>>();
		private readonly Dictionary<TKey, TValue> index = new Dictionary<TKey, TValue>();

		public int Count { get { return items.Count; } }

		public List<TKey> Keys { get { return items.ConvertAll(i => i.Key); } }

		public TValue this[TKey key] { get { return index[key]; } }

		public void Add(TKey key, TValue value) {
			// The Dictionary is filled first, so a duplicate key throws here before the list
			// grows, and the two stores stay in step.
			index.Add(key, value);
			items.Add(new KeyValuePair<TKey, TValue>(key, value));
		}

		public bool ContainsKey(TKey key) { return index.ContainsKey(key); }

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return items.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
