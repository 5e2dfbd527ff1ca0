namespace Velvero {

    using System;

    /// <summary>
    /// Holds one float as two copies masked with different keys, like xXorByte. Value unmasks both
    /// and throws when they disagree.
    /// </summary>
    public class xXorFloat {
        public static int sKey1 = 0x4E21B7C9;
        public static int sKey2 = 0x1F8D52A6;

        private float _Value1;
        private float _Value2;

        public xXorFloat ( float Value ) {
            this._Value1 = XOR1( Value );
            this._Value2 = XOR2( Value );
        }

        /// <summary>
        /// Reached by xObject.CreateInstance1 when a table or XML import fills such a field.
        /// </summary>
        public xXorFloat ( string Value ) {
            this._Value1 = XOR1( xConvert.ToSingle( Value, ( float )0 ) );
            this._Value2 = XOR2( xConvert.ToSingle( Value, ( float )0 ) );
        }

        /// <summary>
        /// Masks the 32-bit pattern, so the result is its own inverse bit for bit even where the
        /// masked pattern is a NaN.
        /// </summary>
        public static float XOR1 ( float Data ) {
            return BitConverter.ToSingle( BitConverter.GetBytes( BitConverter.ToInt32( BitConverter.GetBytes( Data ), 0 ) ^ sKey1 ), 0 );
        }

        public static float XOR2 ( float Data ) {
            return BitConverter.ToSingle( BitConverter.GetBytes( BitConverter.ToInt32( BitConverter.GetBytes( Data ), 0 ) ^ sKey2 ), 0 );
        }

        public float Value {
            get {

                float v1 = XOR1( this._Value1 );
                float v2 = XOR2( this._Value2 );

                if(v1.Equals( v2 ))
                    return v1;

                throw new Exception( "Error : XOR" );
            }

            set {
                this._Value1 = XOR1( value );
                this._Value2 = XOR2( value );
            }
        }

        public override string ToString () {
            return this.Value.ToString();
        }

        // float
        public static implicit operator float ( xXorFloat Object ) {
            return Object.Value;
        }
    }
}
