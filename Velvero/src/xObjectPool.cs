using System;
using System.Collections.Generic;

namespace Velvero
{
    /// <summary>
    /// Static pool with one instance per T. GetObject hands out a recycled object or creates a new
    /// one, and ReleaseObject takes it back and clears the caller's variable. Both lists are
    /// guarded by the lock on Available.
    /// </summary>
    public static class xObjectPool <T>
    {
        private static List<T> Available = new List<T>();
        private static List<T> Use = new List<T>();

        /// <summary>
        /// 모든 객체 카운팅 후 메모리 정리
        /// </summary>
        public static void GarbageCollect()
        {
            // Drops only idle pooled objects; handed-out objects stay listed in Use.
            lock (Available)
                Available.Clear();
            GC.Collect();
        }

        /// <summary>
        /// 객체 가져오기
        /// </summary>
        public static T GetObject()
        {
            lock (Available)
            {
                if (Available.Count > 0)
                {
                    T result = Available[0];
                    Use.Add(result);
                    Available.RemoveAt(0);
                    return result;
                }

                // Activator.CreateInstance needs a parameterless constructor on T, otherwise it
                // throws.
                T Obj = (T)Activator.CreateInstance(typeof(T));
                Use.Add(Obj);
                return Obj;
            }
        }

        /// <summary>
        /// 객체 놓기
        /// </summary>
        public static void ReleaseObject(ref T Obj)
        {
            if (Obj == null)
                return;

            lock (Available)
            {
                Available.Add(Obj);
                Use.Remove(Obj);
            }

            // Clearing the ref keeps the caller from using an object that is now back in the pool.
            Obj = default(T);
        }
    }
}
