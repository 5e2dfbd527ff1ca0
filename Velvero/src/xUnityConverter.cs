/*
 * Component whose methods forward int, float and string conversions to xConvert. ToString passes
 * null as the second argument, and the numeric conversions pass 0.
 */
using UnityEngine;

namespace Velvero
{
    public class xUnityConverter : xMonoBehaviour
    {
        public string ToString(int Value)
        {
            return xConvert.ToString(Value, null);
        }

        public string ToString(float Value)
        {
            return xConvert.ToString(Value, null);
        }

        public float ToSingle(string Value)
        {
            return xConvert.ToSingle(Value, 0f);
        }

        public float ToSingle(int Value)
        {
            return xConvert.ToSingle(Value, 0f);
        }

        public int ToInt32(string Value)
        {
            return xConvert.ToInt32(Value, 0);
        }

        public int ToInt32(float Value)
        {
            return xConvert.ToInt32(Value, 0);
        }
    }
}
