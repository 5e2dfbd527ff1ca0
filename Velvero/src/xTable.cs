using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Velvero {
    /// <summary>
    /// xDictionary 2차원 버전
    /// </summary>
    /// <typeparam name="TRow">XRowKey</typeparam>
    /// <typeparam name="TColumn">XColumnKey</typeparam>
    /// <typeparam name="TValue">XValue</typeparam>
    public class xTable<TRow, TColumn, TValue> : xITable, ICollection, IEnumerable {

        /// <summary>
        /// Collection를 스레드 안전하게 사용하기 위한 잠금장치 스트럭쳐
        /// </summary>
        private ReaderWriterLockSlim Lock = new ReaderWriterLockSlim();


        /// <summary>
        /// 2차원 데이터 테이블 Dictionary
        /// </summary>
        internal readonly Dictionary<TRow, Dictionary<TColumn, TValue>> Table = new Dictionary<TRow, Dictionary<TColumn, TValue>>();


        /// <summary>
        /// 전체 Row개수를 반환한다.
        /// </summary>
        public int Count {
            get {
                Lock.EnterReadLock();
                try {
                    return Table.Count;
                } finally {
                    Lock.ExitReadLock();
                }
            }
        }


        /// <summary>
        /// Collection Not Synchronized
        /// NotSupportedException: ICollection.IsSynchronized 은 사용금지됨
        /// </summary>
        [ObsoleteAttribute]
        public bool IsSynchronized {
            get {
                throw new NotSupportedException("xTable.IsSynchronized은 사용 금지됨");
            }
        }


        /// <summary>
        /// NotSupportedException: ICollection.SyncRoot 은 사용금지됨
        /// </summary>
        [ObsoleteAttribute]
        public object SyncRoot {
            get {
                throw new NotSupportedException("xTable.SyncRoot은 사용 금지됨");
            }
        }


        /// <summary>
        /// Collection Not Synchronized
        /// NotSupportedException: ICollection.CopyTo() 은 사용금지됨
        /// </summary>
        [ObsoleteAttribute]
        public void CopyTo(Array array, int index) {
            throw new NotSupportedException("xTable.CopyTo()은 사용 금지됨");
        }


        /// <summary>
        /// 스레드 안전하게 값을 얻어옵니다.
        /// 값이 없을 경우 TValue형식의 초기값을 반환합니다.
        /// </summary>
        public TValue this[TRow Row, TColumn Column] {
            get {
                // EnterReadLock sits inside the try, so if it throws, the finally still calls
                // ExitReadLock on a lock this thread does not hold.
                try {
                    // A missing row or column throws KeyNotFoundException, which the catch turns
                    // into default(TValue). A stored default value and an absent cell therefore
                    // look the same to the caller.
                    Lock.EnterReadLock();
                    return Table[Row][Column];
                } catch {
                    return default(TValue);
                } finally {
                    Lock.ExitReadLock();
                }
            }
            set {
                // The write lock stays held from the row check through the insert, so two writers
                // can never both create the same row and lose each other's columns.
                try {
                    Lock.EnterWriteLock();
                    if (!Table.ContainsKey(Row))
                        Table[Row] = new Dictionary<TColumn, TValue>();
                    // This overwrites any existing cell, where Add(Row, Column, Value) silently
                    // skips a duplicate.
                    Table[Row][Column] = value;
                } finally {
                    Lock.ExitWriteLock();
                }
            }
        }


        /// <summary>
        /// 스레드 안전하게 컬럼리스트를 얻어옵니다.
        /// </summary>
        public Dictionary<TColumn, TValue> this[TRow Row] {
            get {
                try {
                    Lock.EnterReadLock();
                    // The inner dictionary is handed out by reference. Changes the caller makes to
                    // it later happen outside this lock.
                    return Table[Row];
                } catch {
                    return null;
                } finally {
                    Lock.ExitReadLock();
                }
            }
            set {
                try {
                    Lock.EnterWriteLock();
                    // This replaces the whole row, and a null value is stored as it is. Later
                    // reads of such a row throw inside their own try blocks.
                    Table[Row] = value;
                } finally {
                    Lock.ExitWriteLock();
                }
            }
        }


        /// <summary>
        /// GetEnumerator의 인터페이스 구현체
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return GetDictionaryEnumerator();
        }


        /// <summary>
        /// 해당 Row, Column에 항목이 들어 있는지 확인한다.
        /// </summary>
        public bool TryGetValue(TRow Row, TColumn Column, out TValue Value) {
            Value = default(TValue);
            Lock.EnterReadLock();
            try {
                Dictionary<TColumn, TValue> list;
                // A missing row gives false with Value left at default(TValue).
                if (!Table.TryGetValue(Row, out list)) return false;
                return list.TryGetValue(Column, out Value);
            } catch {
                return false;
            } finally {
                Lock.ExitReadLock();
            }
        }


        /// <summary>
        /// 해당 Row에 Column 항목들이 들어 있는지 확인한다.
        /// </summary>
        public bool TryGetValue(TRow Row, out Dictionary<TColumn, TValue> Value) {
            Lock.EnterReadLock();
            try {
                return Table.TryGetValue(Row, out Value);
            } catch {
                Value = null;
                return false;
            } finally {
                Lock.ExitReadLock();
            }
        }


        /// <summary>
        /// 해당 Row, Column에 항목이 있는지 확인한다.
        /// </summary>
        public bool ContainsKey(TRow Row, TColumn Column) {
            Lock.EnterReadLock();
            try {
                if (!Table.ContainsKey(Row)) return false;
                return Table[Row].ContainsKey(Column);
            } finally {
                Lock.ExitReadLock();
            }
        }


        /// <summary>
        /// 해당 Row에 항목이 있는지 확인한다.
        /// </summary>
        public bool ContainsKey(TRow Row) {
            Lock.EnterReadLock();
            try {
                return Table.ContainsKey(Row);
            } finally {
                Lock.ExitReadLock();
            }
        }


        /// <summary>
        /// 해당 Row, Column에 항목을 제거한다.
        /// </summary>
        public void Remove(TRow Row, TColumn Column) {
            Lock.EnterWriteLock();
            try {
                // Removing from a missing row throws, and the empty catch swallows it, so this is
                // a silent no-op. The emptied row itself is kept.
                Table[Row].Remove(Column);
            } catch {
            } finally {
                Lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// 해당 Row에 항목을 제거한다.
        /// </summary>
        public void Remove(TRow Row) {
            Lock.EnterWriteLock();
            try {
                Table.Remove(Row);
            } catch {
            } finally {
                Lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// 스레드 안전하게 삽입합니다.
        /// </summary>
        public void Add(TRow Row, TColumn Column, TValue Value) {
            Lock.EnterWriteLock();
            try {
                if (!Table.ContainsKey(Row))
                    Table[Row] = new Dictionary<TColumn, TValue>();
                // A duplicate column throws ArgumentException, which the empty catch swallows, so
                // the first value stays. Use the indexer to overwrite.
                Table[Row].Add(Column, Value);
            } catch {
            } finally {
                Lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// 스레드 안전하게 삽입합니다.
        /// </summary>
        public void Add(TRow Row, Dictionary<TColumn, TValue> Value) {
            Lock.EnterWriteLock();
            try {
                // A duplicate row key is ignored the same way. The given dictionary is stored by
                // reference, not copied.
                Table.Add(Row, Value);
            } catch {
            } finally {
                Lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// 전체 항목을 제거한다.
        /// </summary>
        public void Clear() {
            Lock.EnterWriteLock();
            try {
                Table.Clear();
            } catch {
            } finally {
                Lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// 해당 Row항목을 제거한다.
        /// </summary>
        public void Clear(TRow Row) {
            Lock.EnterWriteLock();
            try {
                // This empties the row's columns but keeps the row key, so Count and
                // ContainsKey(Row) still see it.
                Table[Row].Clear();
            } catch {
            } finally {
                Lock.ExitWriteLock();
            }
        }


        /// <summary>
        /// Row가 보유하고 있는 항목수
        /// 열의 수
        /// </summary>
        public int GetColumnCount(TRow Row) {
            Lock.EnterReadLock();
            try {
                return Table[Row].Count;
            } catch {
                // -1 means the row is missing, which keeps it apart from a row that exists with
                // zero columns.
                return -1;
            } finally {
                Lock.ExitReadLock();
            }

        }


        /// <summary>
        /// 반복 접근 열거자
        /// </summary>
        public IDictionaryEnumerator GetDictionaryEnumerator() {
            Lock.EnterReadLock();
            try {
                // The enumerator walks a copy of the rows taken under the lock, so writes made
                // during a later foreach do not disturb it. The rows' columns are shared.
                return new Dictionary<TRow, Dictionary<TColumn, TValue>>(Table).GetEnumerator();
            } finally {
                Lock.ExitReadLock();
            }
        }


        /// <summary>
        /// 반복 접근 열거자
        /// </summary>
        public IEnumerator<KeyValuePair<TRow, Dictionary<TColumn, TValue>>> GetEnumerator() {
            Lock.EnterReadLock();
            try {
                return new Dictionary<TRow, Dictionary<TColumn, TValue>>(Table).GetEnumerator();
            } finally {
                Lock.ExitReadLock();
            }
        }


        /// <summary>
        /// 해당 Row의 반복 접근 열거자
        /// </summary>
        public IEnumerator<KeyValuePair<TColumn, TValue>> GetRowEnumerator(TRow Row) {
            Lock.EnterReadLock();
            try {
                // As with GetEnumerator, a copy of the row is walked. A missing row gives null, not
                // an empty enumerator.
                return new Dictionary<TColumn, TValue>(Table[Row]).GetEnumerator();
            } catch {
                return null;
            } finally {
                Lock.ExitReadLock();
            }
        }


        /// <summary>
        /// 해당 Column, 값을 모두 만족하는 Key중 첫번째 Key값을 반환한다.
        /// </summary>
        public TRow GetKey(TColumn ColumnName, TValue ColumnValue, TRow DefaultValue) {
            Lock.EnterReadLock();
            try {
                // Rows come in Dictionary order, so "first" means first in that order, not first
                // inserted. Columns and values are compared by ToString() ignoring case, so 5
                // matches "5" and "ABC" matches "abc".
                foreach (KeyValuePair<TRow, Dictionary<TColumn, TValue>> row in Table) {
                    foreach (KeyValuePair<TColumn, TValue> col in row.Value) {
                        if (ColumnName.ToString().Equals(col.Key.ToString(), StringComparison.OrdinalIgnoreCase)) {
                            if (ColumnValue.ToString().Equals(col.Value?.ToString(), StringComparison.OrdinalIgnoreCase)) {
                                return row.Key;
                            }
                        }
                    }
                }
            } catch {
            } finally {
                Lock.ExitReadLock();
            }
            return DefaultValue;
        }



        /// <summary>
        /// 해당 Column, 값을 모두 만족하는 Key중 첫번째 Key값을 반환한다.
        /// </summary>
        public TRow GetKey(TColumn[] ColumnNames, TValue[] ColumnValues, TRow DefaultValue) {
            Lock.EnterReadLock();
            try {
                foreach (KeyValuePair<TRow, Dictionary<TColumn, TValue>> pair in Table) {
                    bool isMatch = true;
                    /* 열의 수를 검사하여 찾고자하는 값이 현재 열에 속해 있는지 확인한다. */
                    for (int i = 0; i < ColumnNames.Length; ++i) {
                        TValue Value;
                        // The column is looked up with the dictionary's own key equality, but the
                        // value is compared as text ignoring case.
                        if (!pair.Value.TryGetValue(ColumnNames[i], out Value)) {
                            isMatch = false;
                            break;
                        }
                        if (!ColumnValues[i].ToString().Equals(Value?.ToString(), StringComparison.OrdinalIgnoreCase)) {
                            isMatch = false;
                            break;
                        }
                    }
                    if (isMatch) {
                        return pair.Key;
                    }
                }
            } catch {
            } finally {
                Lock.ExitReadLock();
            }
            return DefaultValue;
        }


        /// <summary>
        /// 해당 Column, 값을 모두 만족하는 Key목록을 반환한다.
        /// </summary>
        public List<TRow> GetKeys(TColumn[] ColumnNames, TValue[] ColumnValues) {
            List<TRow> Rows = new List<TRow>();
            Lock.EnterReadLock();
            try {
                foreach (KeyValuePair<TRow, Dictionary<TColumn, TValue>> pair in Table) {
                    bool isMatch = true;
                    for (int i = 0; i < ColumnNames.Length; ++i) {
                        TValue Value;
                        if (!pair.Value.TryGetValue(ColumnNames[i], out Value)) {
                            isMatch = false;
                            break;
                        }
                        if (!ColumnValues[i].ToString().Equals(Value?.ToString(), StringComparison.OrdinalIgnoreCase)) {
                            isMatch = false;
                            break;
                        }
                    }
                    if (isMatch) {
                        Rows.Add(pair.Key);
                    }
                }
            } catch {
            } finally {
                Lock.ExitReadLock();
            }
            return Rows;
        }


        /// <summary>
        /// 해당 Column, 값을 만족하는 Key목록을 반환한다.
        /// </summary>
        public List<TRow> GetKeys(TColumn ColumnName, TValue ColumnValue) {
            List<TRow> Rows = new List<TRow>();
            Lock.EnterReadLock();
            try {
                foreach (KeyValuePair<TRow, Dictionary<TColumn, TValue>> row in Table) {
                    foreach (KeyValuePair<TColumn, TValue> col in row.Value) {
                        if (ColumnName.ToString().Equals(col.Key.ToString(), StringComparison.OrdinalIgnoreCase)) {
                            if (ColumnValue.ToString().Equals(col.Value?.ToString(), StringComparison.OrdinalIgnoreCase)) {
                                Rows.Add(row.Key);
                            }
                        }
                    }
                }
            } catch {
            } finally {
                Lock.ExitReadLock();
            }
            return Rows;
        }
    }
}
