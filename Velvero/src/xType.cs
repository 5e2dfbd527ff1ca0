namespace Velvero {

    using System;
    using System.Reflection;
    using Velvero.Linq;

    public class xType {

        /// <summary>
        /// Only the runtime type of Object matters. Its value is discarded and the parsed Value is
        /// returned boxed. A null Object (an unset string) gives Value itself; an unlisted type gives
        /// null. Parse throws on text that doesn't fit, and numbers and dates follow the current
        /// culture.
        /// </summary>
        public static object StringToObject ( object Object, string Value ) {

            if(Object is string || Object == null) { Object = Value; return Object; }
            if(Object is int) { Object = int.Parse( Value ); return Object; }
            if(Object is uint) { Object = uint.Parse( Value ); return Object; }
            if(Object is ulong) { Object = ulong.Parse( Value ); return Object; }
            if(Object is byte) { Object = byte.Parse( Value ); return Object; }
            if(Object is short) { Object = short.Parse( Value ); return Object; }
            if(Object is ushort) { Object = ushort.Parse( Value ); return Object; }
            if(Object is long) { Object = long.Parse( Value ); return Object; }
            if(Object is float) { Object = float.Parse( Value ); return Object; }
            if(Object is double) { Object = double.Parse( Value ); return Object; }
            if(Object is bool) { Object = bool.Parse( Value ); return Object; }
            if(Object is DateTime) { Object = DateTime.Parse( Value ); return Object; }
            if(Object is sbyte) { Object = sbyte.Parse( Value ); return Object; }
            if(Object is decimal) { Object = decimal.Parse( Value ); return Object; }
            if(Object is Enum) { Object = Enum.Parse( Object.GetType(), Value, true ); return Object; }

            return null;
        }

        /// <summary>
        /// Finds only public methods, and an overloaded name makes GetMethod throw
        /// AmbiguousMatchException.
        /// </summary>
        public static bool IsMethod ( Type Type, string MethodName ) {
            return Type.GetMethod( MethodName ) != null;
        }
    }

    public class xVector3 : xObject {
        public const float EPSILON = 0.00001f;
        public float x;
        public float y;
        public float z;

        public xVector3 Zero {
            get { return new xVector3(); }
        }

        public xVector3 () : this( 0, 0, 0 ) { }

        public xVector3 ( float x, float y, float z ) {

            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
