/*
 * A sorted dictionary that adds position-based access and a search over fields of the stored
 * values. Positions come from Keys.ToList(), rebuilt on every call, so an index follows the
 * dictionary's key order and shifts whenever a key is added or removed. Find wraps Finds and keeps
 * only its first hit, and the single-field Finds wraps the array form.
 */
using System;
using System.Collections.Generic;
using Velvero.Linq;

namespace Velvero {
    /// <summary>
    /// SortedDictionary를 상속해 반복자를 이용해 인덱스로 접근할 수 있도록 기능을 확장합니다.
    /// </summary>
    public class xIndexDictionary<TKey, TValue> : SortedDictionary<TKey, TValue> {
        /// <summary>
        /// Gives -1 when Key is absent, as List.FindIndex does.
        /// </summary>
        public int GetIndex(TKey Key) {
            return Keys.ToList().FindIndex((TKey k) => { return k.Equals(Key); });
        }

        public TKey GetKey(int Index) {
            // An out-of-range index gives default(TKey) instead of throwing; GetValueByIndex does
            // the same, and SetValueByIndex ignores such an index.
            if (Index < 0 || Keys.Count <= Index) return default(TKey);
            return Keys.ToList()[Index];
        }

        public TValue GetValueByIndex(int Index) {
            if (Index < 0 || Keys.Count <= Index) return default(TValue);
            return this[Keys.ToList()[Index]];
        }

        public void SetValueByIndex(int Index, TValue Value) {
            if (Index < 0 || Keys.Count <= Index) return;
            this[Keys.ToList()[Index]] = Value;
        }

        public TValue Find(string FieldName, object FieldValue) {
            List<TValue> Output = Finds(FieldName, FieldValue);
            if (Output.Count == 0) return default(TValue);
            return Output[0];
        }

        public TValue Find(string[] FieldNames, object[] FieldValues) {
            List<TValue> Output = Finds(FieldNames, FieldValues);
            if (Output.Count == 0) return default(TValue);
            return Output[0];
        }

        public List<TValue> Finds(string FieldName, object FieldValue) {
            return Finds(new string[] { FieldName }, new object[] { FieldValue });
        }

        public List<TValue> Finds(string[] FieldNames, object[] FieldValues) {
            List<TValue> Output = new List<TValue>();
            try {
                if (FieldNames == null) return Output;
                if (FieldValues == null) return Output;
                if (FieldNames.Length != FieldValues.Length) return Output;
                // A value is kept only if every field matches. The inner loop stops at the first
                // mismatch, so with names {A, B} where A matches and B does not, numOfEqual ends
                // at 1, not 2, and the value is skipped. Empty arrays keep every value, since 0
                // equals 0. An exception ends the search quietly with the hits found so far.
                foreach (var item in this) {
                    int numOfEqual = 0;
                    for (int i = 0; i < FieldNames.Length; ++i) {
                        object value = xObject.GetValue(item.Value, FieldNames[i]);
                        if (!xConvert.EqualValue(FieldValues[i], value)) break;
                        else numOfEqual++;
                    }
                    if (FieldNames.Length == numOfEqual) Output.Add(item.Value);
                }
            } catch {
            } 
            return Output;
        }
    }
}
