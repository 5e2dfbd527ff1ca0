using System;
using System.Collections;
using System.Collections.Generic;

namespace Velvero {
    /// <summary>
    /// 스레드 안전 버전 Dictionary
    /// </summary>
    public class xSafeDictionary<TKey, TValue> : xObject {

        /// <summary>
        /// Modify marks the cached arrays as stale, so Keys and Values rebuild them only after a
        /// set, Remove or Clear. Order keeps the keys in insertion order.
        /// </summary>
        private bool Modify = false;
        private TKey[] KeyArray = null;
        private TValue[] ValueArray = null;
        private List<TKey> Order = new List<TKey>();

        /// <summary>
        /// 내부 자료형 연결한 Dictionary
        /// </summary>
        private Dictionary<TKey, TValue> DB { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public xSafeDictionary() {
            DB = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// Atomic get Element Count
        /// </summary>
        public int Count {
            get {
                xLock.Lock(DB);
                try {
                    return DB.Count;
                } catch (Exception e) {
                    Error(e);
                    return 0;
                } finally {
                    xLock.Unlock(DB);
                }
            }
        }

        /// <summary>
        /// Atomic Get/Set Item via Key. A missing key reads as default(TValue); set adds
        /// or replaces.
        /// </summary>
        public TValue this[TKey Key] {
            get {
                xLock.Lock(DB);
                try {
                    TValue Value;
                    if (DB.TryGetValue(Key, out Value))
                        return Value;
                    return default(TValue);
                } catch (Exception e) {
                    Error(e);
                    return default(TValue);
                } finally {
                    xLock.Unlock(DB);
                }
            }
            set {
                xLock.Lock(DB);
                try {
                    if (!DB.ContainsKey(Key))
                        Order.Add(Key);
                    DB[Key] = value;
                    Modify = true;
                } catch (Exception e) {
                    Error(e);
                } finally {
                    xLock.Unlock(DB);
                }
            }
        }

        /// <summary>
        /// Atomic Get Keys, in insertion order
        /// </summary>
        public TKey[] Keys {
            get {
                xLock.Lock(DB);
                try {
                    Refresh();
                    return KeyArray;
                } catch (Exception e) {
                    Error(e);
                    return null;
                } finally {
                    xLock.Unlock(DB);
                }
            }
        }

        /// <summary>
        /// Atomic Get Values, in insertion order. The cached array is replaced, not updated, when
        /// the dictionary changes, so it can be enumerated while entries are removed.
        /// </summary>
        public TValue[] Values {
            get {
                xLock.Lock(DB);
                try {
                    Refresh();
                    return ValueArray;
                } catch (Exception e) {
                    Error(e);
                    return null;
                } finally {
                    xLock.Unlock(DB);
                }
            }
        }

        // Rebuilds both cached arrays; called under the lock.
        private void Refresh() {
            if (Modify || KeyArray == null) {
                Modify = false;
                KeyArray = Order.ToArray();
                ValueArray = new TValue[KeyArray.Length];
                for (int Idx = 0; Idx < KeyArray.Length; ++Idx)
                    ValueArray[Idx] = DB[KeyArray[Idx]];
            }
        }

        /// <summary>
        /// Atomic ContainsKey
        /// </summary>
        public bool ContainsKey(TKey Key) {
            xLock.Lock(DB);
            try {
                return DB.ContainsKey(Key);
            } catch (Exception e) {
                Error(e);
                return false;
            } finally {
                xLock.Unlock(DB);
            }
        }

        /// <summary>
        /// Atomic Remove
        /// </summary>
        public bool Remove(TKey Key) {
            xLock.Lock(DB);
            try {
                if (DB.Remove(Key)) {
                    Order.Remove(Key);
                    Modify = true;
                    return true;
                }
            } catch (Exception e) {
                Error(e);
            } finally {
                xLock.Unlock(DB);
            }
            return false;
        }

        /// <summary>
        /// Atomic Clear
        /// </summary>
        public void Clear() {
            xLock.Lock(DB);
            try {
                DB.Clear();
                Order.Clear();
                Modify = true;
            } catch (Exception e) {
                Error(e);
            } finally {
                xLock.Unlock(DB);
            }
        }
    }
}
