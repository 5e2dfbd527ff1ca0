/*
 * Wraps a Stack so each operation runs between xLock.Lock and xLock.Unlock on DB. Errors are
 * passed to Error and turned into a default result. Push, Pop and Clear set Modify, and Values
 * rebuilds its cached Array snapshot only when Modify is set or no snapshot exists yet. Get and
 * the indexer read through that snapshot, so index 0 is the top item, the one Pop would return
 * next. DB is public, and access through it bypasses the lock and never sets Modify.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Velvero {
    /// <summary>
    /// 스레드 안전 버전 Stack
    /// </summary>
    public class xSafeStack<TValue> : xObject {

        /// <summary>
        /// Set by each write and cleared when Values rebuilds Array.
        /// </summary>
        private bool Modify = false;
        /// <summary>
        /// Snapshot shared by every Values caller until the next write. The same instance is
        /// returned each time, so changing its elements changes what later callers see.
        /// </summary>
        private TValue[] Array = null;

        /// <summary>
        /// 내부 자료형 연결한 Stack
        /// </summary>
        public Stack<TValue> DB { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public xSafeStack() {
            DB = new Stack<TValue>();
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
        /// Atomic Get Item via Index
        /// </summary>
        /// <param name="Index">아이템 저장 인덱스</param>
        public TValue this[int Index] {
            get {
                return Get(Index);
            }
        }

        /// <summary>
        /// Atomic Get Values
        /// </summary>
        public TValue[] Values {
            get {
                xLock.Lock(DB);
                try {
                    // After pushing 1, 2 and 3 the snapshot is {3, 2, 1}, because a Stack
                    // enumerates from the top.
                    if (Modify || Array == null) {
                        Modify = false;
                        Array = new TValue[DB.Count];
                        int Idx = 0;
                        foreach (var pair in DB) {
                            Array[Idx++] = pair;
                        }
                    }
                    return Array;
                } catch (Exception e) {
                    Error(e);
                    return null;
                } finally {
                    xLock.Unlock(DB);
                }
            }
        }

        /// <summary>
        /// Atomic Push
        /// </summary>
        /// <param name="Value">스택 내부에 삽입할 요소</param>
        public void Push(TValue Value) {
            xLock.Lock(DB);
            try {
                DB.Push(Value);
                Modify = true;
            } catch (Exception e) {
                Error(e);
            } finally {
                xLock.Unlock(DB);
            }
        }

        /// <summary>
        /// Atomic Pop
        /// </summary>
        public TValue Pop() {
            xLock.Lock(DB);
            try {
                // There is no Count check here. An empty stack makes Pop throw
                // InvalidOperationException, which is caught below and gives default(TValue)
                // without calling Error.
                var result = DB.Pop();
                Modify = true;
                return result;
            } catch (InvalidOperationException) {
                return default(TValue);
            } catch (Exception e) {
                Error(e);
                return default(TValue);
            } finally {
                xLock.Unlock(DB);
            }
        }

        /// <summary>
        /// Atomic Get Item via Index
        /// </summary>
        /// <param name="Index">아이템 저장 인덱스</param>
        public TValue Get(int Index) {
            xLock.Lock(DB);
            try {
                // An index outside the snapshot throws IndexOutOfRangeException, not
                // KeyNotFoundException, so it is reported through Error and gives default(TValue).
                return Values[Index];
            } catch (KeyNotFoundException) {
                return default(TValue);
            } catch (Exception e) {
                Error(e);
                return default(TValue);
            } finally {
                xLock.Unlock(DB);
            }
        }

        /// <summary>
        /// Atomic Clear
        /// </summary>
        public void Clear() {
            xLock.Lock(DB);
            try {
                DB.Clear();
                Modify = true;
            } catch (Exception e) {
                Error(e);
            } finally {
                xLock.Unlock(DB);
            }
        }
    }
}
