namespace Velvero {

    using System;

    /// <summary>
    /// Holds one long as two copies masked with different keys, like xXorByte. Value unmasks both
    /// and throws when they disagree.
    /// </summary>
    public class xXorLong {
        public static long sKey1 = 0x2D7F41A3C95E0B68L;
        public static long sKey2 = 0x6B1C93E7520FA4D1L;

        private long _Value1;
        private long _Value2;

        public xXorLong ( long Value ) {
            this._Value1 = XOR1( Value );
            this._Value2 = XOR2( Value );
        }

        /// <summary>
        /// Reached by xObject.CreateInstance1 when a table or XML import fills such a field.
        /// </summary>
        public xXorLong ( string Value ) {
            this._Value1 = XOR1( xConvert.ToInt64( Value, ( long )0 ) );
            this._Value2 = XOR2( xConvert.ToInt64( Value, ( long )0 ) );
        }

        /// <summary>
        /// XOR is its own inverse, so this one function both masks and unmasks.
        /// </summary>
        public static long XOR1 ( long Data ) {
            return Data ^ sKey1;
        }

        public static long XOR2 ( long Data ) {
            return Data ^ sKey2;
        }

        public long Value {
            get {

                long v1 = XOR1( this._Value1 );
                long v2 = XOR2( this._Value2 );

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
    }
}
