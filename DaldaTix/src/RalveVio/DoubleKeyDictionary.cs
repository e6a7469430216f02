using System.Collections.Generic;

namespace RalveVio
{
    /// <summary>
    /// Словарь с двойным ключем, где вокруг сохраняется исходная реализация Dictionary
    /// </summary>
    class DoubleKeyDictionary<K, L> : Dictionary<K, L>
    {
        /// <summary>
        /// внутренний словарь хранит ключи в обратном порядке
        /// </summary>
        internal readonly Dictionary<L, K> subDictionary = new Dictionary<L, K>();

        /// <summary>
        /// Values must be unique as well as keys, because each value also becomes a key of the
        /// reverse map. Add, Remove and ContainsValue hide the base members rather than override
        /// them, so calls made through a plain Dictionary&lt;K,L&gt; reference skip the reverse
        /// map.
        /// </summary>
        new public void Add(K Key, L Val)
        {
            base.Add(Key, Val);
            subDictionary.Add(Val, Key);
        }

        new public void Remove(K Key)
        {
            // The reverse entry is removed first because base[Key] is needed to find it. A missing
            // key throws before either map changes.
            subDictionary.Remove(base[Key]);
            base.Remove(Key);
        }

        public void Remove(L Val)
        {
            // The key is read from the reverse map before anything is removed. A missing value
            // throws before either map changes.
            base.Remove(subDictionary[Val]);
            subDictionary.Remove(Val);
        }

        /// <summary>
        /// Возвращает ключ по подстановке значения
        /// </summary>
        /// <param name="Val">значения</param>
        public K this[L Val]
        {
            get
            {
                return subDictionary[Val];
            }
        }
        /// <summary>
        /// Безопасная версия выборки ключа по значению
        /// </summary>
        public bool TryGetKey(L Val, out K Key)
        {
            return subDictionary.TryGetValue(Val, out Key);
        }

        /// <summary>
        /// Проверяет, содержится ли указанное значение
        /// </summary>
        public bool ContainsValue(L Val)
        {
            return subDictionary.ContainsKey(Val);
        }

    }
}
