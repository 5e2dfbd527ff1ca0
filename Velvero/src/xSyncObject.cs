/*
 * Guards a single value so that each read, write, compare-and-set and implicit conversion runs
 * between xLock.Lock(this) and xLock.Unlock(this), with the unlock in a finally block.
 */
using System;
using System.Threading;
namespace Velvero
{
    /// <summary>
    /// xLock 동기화 오브젝트 클래스
    /// </summary>
    public class xSyncObject<TValue>
    {
        private TValue mValue = default(TValue);
        public xSyncObject(TValue Value)
        {
            // Assigning through the property means even the initial store takes the lock.
            this.Value = Value;
        }

        public TValue Value
        {
            get
            {
                xLock.Lock(this);
                try
                {
                    return mValue;
                }
                finally
                {
                    // The finally releases the lock after the value to return has been read.
                    xLock.Unlock(this);
                }
            }
            set
            {
                xLock.Lock(this);
                try
                {
                    mValue = value;
                }
                finally
                {
                    xLock.Unlock(this);
                }
            }
        }

        /// <summary>
        /// Converts by reading Value under the lock; a null wrapper throws NullReferenceException.
        /// </summary>
        public static implicit operator TValue(xSyncObject<TValue> o)
        {
            return o.Value;
        }

        public bool EqualChange(TValue CompValue, TValue ChangeValue)
        {
            xLock.Lock(this);
            try
            {
                // Compare and swap run under one lock, so the test and the set happen as a single
                // step; a null CompValue matches a null value.
                if (Equals(CompValue, mValue))
                {
                    mValue = ChangeValue;
                    return true;
                }
                return false;
            }
            finally
            {
                xLock.Unlock(this);
            }
        }

        public bool UnequalChange(TValue CompValue, TValue ChangeValue)
        {
            xLock.Lock(this);
            try
            {
                // This is the inverse of EqualChange: with value 3, UnequalChange(3, 7) returns
                // false and keeps 3, while UnequalChange(5, 7) stores 7 and returns true.
                if (!Equals(CompValue, mValue))
                {
                    mValue = ChangeValue;
                    return true;
                }
                return false;
            }
            finally
            {
                xLock.Unlock(this);
            }
        }
    }
}
