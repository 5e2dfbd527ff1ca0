/*
 * Serializable pair of values whose Value is EditorValue inside the Unity editor and ReleaseValue
 * otherwise. Typed subclasses for bool, int, long, float, double and string add implicit
 * conversions to their own type. Converting a null wrapper gives that type's default: false, 0 or
 * null.
 */
using System;
using UnityEngine;

namespace Velvero
{
    [Serializable]
    public class xUnityTestValue<T>
    {
        public xUnityTestValue()
        {
        }

        public xUnityTestValue(T EditorValue, T ReleaseValue)
        {
            this.EditorValue = EditorValue;
            this.ReleaseValue = ReleaseValue;
        }

        public T EditorValue;

        public T ReleaseValue;

        public T Value
        {
            get
            {
                // Application.isEditor is also true in editor play mode, so playing in the editor
                // uses EditorValue and only builds use ReleaseValue.
                if (Application.isEditor == false)
                    return ReleaseValue;

                return EditorValue;
            }
        }

        public override string ToString()
        {
            // Throws NullReferenceException when the selected value is a null reference, for
            // example an unset string.
            return Value.ToString();
        }

        /// <summary>
        /// Generic conversion used for any T; a null wrapper converts to default(T).
        /// </summary>
        public static implicit operator T(xUnityTestValue<T> Value)
        {
            if (Value != null)
                return Value.Value;

            return default(T);
        }
    }

    [Serializable]
    public class xUnityTestBoolean : xUnityTestValue<bool>
    {
        public xUnityTestBoolean()
        {
        }

        public xUnityTestBoolean(bool EditorValue, bool ReleaseValue)
            : base(EditorValue, ReleaseValue)
        {
        }

        /// <summary>
        /// Converting an xUnityTestBoolean picks this operator over the base one, because its
        /// source type is more specific. Both give false for a null wrapper.
        /// </summary>
        public static implicit operator bool(xUnityTestBoolean Value)
        {
            return Value != null && Value.Value;
        }
    }

    [Serializable]
    public class xUnityTestInt32 : xUnityTestValue<int>
    {
        public xUnityTestInt32()
        {
        }

        public xUnityTestInt32(int EditorValue, int ReleaseValue)
            : base(EditorValue, ReleaseValue)
        {
        }

        public static implicit operator int(xUnityTestInt32 Value)
        {
            // A null wrapper gives 0, and otherwise the value picked by Value, so a build reads
            // ReleaseValue.
            return Value != null ? Value.Value : 0;
        }
    }

    [Serializable]
    public class xUnityTestInt64 : xUnityTestValue<Int64>
    {
        public xUnityTestInt64()
        {
        }

        public xUnityTestInt64(Int64 EditorValue, Int64 ReleaseValue)
            : base(EditorValue, ReleaseValue)
        {
        }

        public static implicit operator Int64(xUnityTestInt64 Value)
        {
            return Value != null ? Value.Value : 0;
        }
    }

    [Serializable]
    public class xUnityTestSingle : xUnityTestValue<float>
    {
        public xUnityTestSingle()
        {
        }

        public xUnityTestSingle(float EditorValue, float ReleaseValue)
            : base(EditorValue, ReleaseValue)
        {
        }

        public static implicit operator float(xUnityTestSingle Value)
        {
            return Value != null ? Value.Value : 0;
        }
    }

    [Serializable]
    public class xUnityTestDouble : xUnityTestValue<double>
    {
        public xUnityTestDouble()
        {
        }

        public xUnityTestDouble(double EditorValue, double ReleaseValue)
            : base(EditorValue, ReleaseValue)
        {
        }

        public static implicit operator double(xUnityTestDouble Value)
        {
            return Value != null ? Value.Value : 0;
        }
    }

    [Serializable]
    public class xUnityTestString : xUnityTestValue<string>
    {
        public xUnityTestString()
        {
        }

        public xUnityTestString(string EditorValue, string ReleaseValue)
            : base(EditorValue, ReleaseValue)
        {
        }

        public static implicit operator string(xUnityTestString Value)
        {
            // A null wrapper gives null, and otherwise EditorValue or ReleaseValue, which may
            // itself be null.
            return Value != null ? Value.Value : null;
        }
    }
}
