/*
 * Keeps a pool of arrays for each T, grouped by array length. GetObject hands out a free array of
 * the requested length or allocates a new one, and records it in Use. ReleaseObject moves an array
 * back to Available, and GarbageCollect drops free arrays. Both dictionaries are read and written
 * only under lock(Available), which serialises callers.
 */
using System;
using System.Collections.Generic;

namespace Velvero {
    public static class xObjectsPool<T> {

        /// <summary>
        /// Maps a length to the arrays that are ready for reuse.
        /// </summary>
        static Dictionary<int, List<T[]>> Available = new Dictionary<int, List<T[]>>();


        /// <summary>
        /// Maps a length to the arrays handed out and not yet released. ReleaseObject pools an
        /// array only when this map has an entry for its length.
        /// </summary>
        static Dictionary<int, List<T[]>> Use = new Dictionary<int, List<T[]>>();


        /// <summary>
        /// Size 0 drops every free list and always runs GC.Collect. Any other size drops only that
        /// length's list, and a size with no free list does nothing. Arrays in Use are left
        /// untouched.
        /// </summary>
        public static void GarbageCollect(int Size) {
            lock (Available) {
                if (Size == 0) {
                    Available.Clear();
                    GC.Collect();
                } else {
                    List<T[]> Buffer = null;
                    if (Available.TryGetValue(Size, out Buffer)) {
                        Buffer.Clear();
                        Buffer = null;
                        Available.Remove(Size);
                        GC.Collect();
                    }
                }
            }
        }


        public static T[] GetObject(int Size) {
            if (Size == 0) return null;
            lock (Available) {
                List<T[]> BufferedARRAY = null;
                if (!Available.TryGetValue(Size, out BufferedARRAY)) {
                    Available[Size] = BufferedARRAY = (List<T[]>)Activator.CreateInstance(typeof(List<T[]>));
                }

                List<T[]> UsedARRAY = null;
                if (!Use.TryGetValue(Size, out UsedARRAY)) {
                    Use[Size] = UsedARRAY = (List<T[]>)Activator.CreateInstance(typeof(List<T[]>));
                }

                // Reuse takes the oldest free array. Its old contents are not cleared, so the
                // caller sees whatever the last user left in it.
                if (BufferedARRAY.Count > 0) {
                    T[] obj = BufferedARRAY[0];
                    UsedARRAY.Add(obj);
                    BufferedARRAY.RemoveAt(0);
                    return obj;
                }

                // A negative Size makes Array.CreateInstance throw, but the lists for that size
                // have already been created by then.
                T[] NEW_object = (T[])Array.CreateInstance(typeof(T), Size);
                UsedARRAY.Add(NEW_object);
                return NEW_object;
            }
        }


        public static void ReleaseObject(ref T[] Obj) {
            if (Obj == null) return;
            int Size = Obj.Length;
            lock (Available) {
                List<T[]> ArrayBuffer = null;
                List<T[]> UsedARRAY = null;
                if (Use.TryGetValue(Size, out UsedARRAY)) {
                    if (!Available.TryGetValue(Size, out ArrayBuffer)) {
                        ArrayBuffer = (List<T[]>)Activator.CreateInstance(typeof(List<T[]>));
                        Available[Size] = ArrayBuffer;
                    }
                    ArrayBuffer.Add(Obj);
                    UsedARRAY.Remove(Obj);
                }

                // The caller's variable is cleared through ref even when the array was not pooled.
                Obj = null;
            }
        }
    }
}
