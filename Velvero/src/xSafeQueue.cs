/*
 * Wraps a Queue so each operation runs between xLock.Lock and xLock.Unlock on DB. Errors are
 * passed to Error and turned into a default result. Enqueue, Dequeue and Clear set Modify, and
 * Values rebuilds its cached Array snapshot only when Modify is set or no snapshot exists yet. Get
 * and the indexer read through that snapshot, so index 0 is the item Dequeue would return next. DB
 * is public, and access through it bypasses the lock and never sets Modify.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Velvero {
    /// <summary>
    /// 스레드 안전 버전 Queue
    /// </summary>
    public class xSafeQueue<TValue> : xObject {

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
        /// 내부 자료형 연결한 Queue
        /// </summary>
        public Queue<TValue> DB { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public xSafeQueue() {
            DB = new Queue<TValue>();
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
                    // After enqueuing 1, 2 and 3 the snapshot is {1, 2, 3}, and a second call with
                    // no write in between returns that same array.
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
        /// Atomic Enqueue
        /// </summary>
        /// <param name="Value">큐 내부에 삽입할 요소</param>
        public void Enqueue(TValue Value) {
            xLock.Lock(DB);
            try {
                DB.Enqueue(Value);
                Modify = true;
            } catch (Exception e) {
                Error(e);
            } finally {
                xLock.Unlock(DB);
            }
        }

        /// <summary>
        /// Atomic Dequeue
        /// </summary>
        public TValue Dequeue() {
            xLock.Lock(DB);
            try {
                // Checking Count first makes an empty queue give default(TValue) without an
                // exception. A caller cannot tell that result apart from a stored default value.
                if (DB.Count > 0) {
                    var result = DB.Dequeue();
                    Modify = true;
                    return result;
                }
            } catch (InvalidOperationException) {
            } catch (Exception e) {
                Error(e);
            } finally {
                xLock.Unlock(DB);
            }
            return default(TValue);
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
