using System;

namespace Velvero
{
    public static class xEnum<T>
    {
        /// <summary>
        /// Get Count
        /// </summary>
        public static Int32 GetSize()
        {
            return Enum.GetValues(typeof(T)).Length;
        }

        /// <summary>
        /// Get Value
        /// </summary>

        public static T GetValue(Int32 Index)
        {
            // Index follows the order Enum.GetValues returns, which is sorted by underlying value,
            // not by declaration order.
            return (T)Enum.GetValues(typeof(T)).GetValue(Index);
        }
        
        /// <summary>
        /// Value to string
        /// </summary>
        public static String ToString(Object Value)
        {
            // Enum.GetName returns null for a value with no name; it throws only for a value of
            // the wrong type, and that falls through to plain conversion.
            try   { return Enum.GetName(typeof(T), Value); }
            catch {/*parsing failed. then convert the value*/}
            return xConvert.ToString(Value, (string)null);
        }

        /// <summary>
        /// Get Index
        /// </summary>
        public static Int32 GetIndex(T Value)
        {            
            var Names = Enum.GetValues(typeof(T));
            for (var i = 0; i < Names.Length; i++)
            {
                // Compared by name text, so aliases that share a value resolve to the first
                // matching entry.
                if (Names.GetValue(i).ToString() == Value.ToString())
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Name
        /// </summary>
        public static Boolean IsValidName(String Name)
        {
            // Case-sensitive; "red" does not match Red.
            return Enum.IsDefined(typeof(T), Name);
        }

        /// <summary>
        /// Value
        /// </summary>
        public static Boolean IsValidValue(Int32 Value)
        {
            return Enum.IsDefined(typeof(T), Value);
        }

        /// <summary>
        /// Get Value
        /// </summary>
        public static T GetValue(String Name)
        {
            // Case-sensitive; an unknown name throws rather than returning a default.
            return (T)Enum.Parse(typeof(T), Name, false);
        }
    }
}
