namespace Velvero {

    using System;

    /// <summary>
    /// Holds one int as two copies masked with different keys, like xXorByte. Value unmasks both
    /// and throws when they disagree.
    /// </summary>
    public class xXorInt {
        public static int sKey1 = 0x3A6C1F57;
        public static int sKey2 = 0x51E2B04D;

        private int _Value1;
        private int _Value2;

        public xXorInt ( int Value ) {
            this._Value1 = XOR1( Value );
            this._Value2 = XOR2( Value );
        }

        /// <summary>
        /// Reached by xObject.CreateInstance1 when a table or XML import fills such a field.
        /// </summary>
        public xXorInt ( string Value ) {
            this._Value1 = XOR1( xConvert.ToInt32( Value, ( int )0 ) );
            this._Value2 = XOR2( xConvert.ToInt32( Value, ( int )0 ) );
        }

        /// <summary>
        /// XOR is its own inverse, so this one function both masks and unmasks.
        /// </summary>
        public static int XOR1 ( int Data ) {
            return Data ^ sKey1;
        }

        public static int XOR2 ( int Data ) {
            return Data ^ sKey2;
        }

        public int Value {
            get {

                int v1 = XOR1( this._Value1 );
                int v2 = XOR2( this._Value2 );

                if(v1 == v2)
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

        // int
        public static implicit operator int ( xXorInt Object ) {
            return Object.Value;
        }
    }
}
