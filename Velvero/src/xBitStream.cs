namespace Velvero {

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Bit-packed packet body. Writes always append at the end; reads start at Position. Both
    /// count bits, most significant bit first, and multi-byte values go big-endian as in xBytes.
    /// Reading past the written end throws EndOfStreamException.
    /// </summary>
    public class xBitStream {

        byte[] Buffer = new byte[64];
        int BitLength = 0;

        /// <summary>
        /// Read cursor in bits.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Written length in bits.
        /// </summary>
        public int Length { get { return BitLength; } }

        /// <summary>
        /// ReadObject takes the xData* cell type of a column; each maps to the plain value it holds.
        /// </summary>
        static readonly Dictionary<Type, Type> DataTypes = new Dictionary<Type, Type> {
            { typeof( xDataBool ), typeof( bool ) },
            { typeof( xDataSByte ), typeof( sbyte ) },
            { typeof( xDataByte ), typeof( byte ) },
            { typeof( xDataShort ), typeof( short ) },
            { typeof( xDataUShort ), typeof( ushort ) },
            { typeof( xDataInt ), typeof( int ) },
            { typeof( xDataUInt ), typeof( uint ) },
            { typeof( xDataLong ), typeof( long ) },
            { typeof( xDataULong ), typeof( ulong ) },
            { typeof( xDataFloat ), typeof( float ) },
            { typeof( xDataDouble ), typeof( double ) },
            { typeof( xDataDecimal ), typeof( decimal ) },
            { typeof( xDataDateTime ), typeof( DateTime ) },
            { typeof( xDataString ), typeof( string ) },
        };

        public xBitStream () {
        }

        /// <summary>
        /// Rewinds the read cursor and keeps the written data.
        /// </summary>
        public void Reset () {
            Position = 0;
        }

        #region Write

        void WriteBit ( bool v ) {

            if(( BitLength >> 3 ) >= Buffer.Length)
                Array.Resize( ref Buffer, Buffer.Length * 2 );

            if(v)
                Buffer[BitLength >> 3] |= ( byte )( 0x80 >> ( BitLength & 7 ) );

            ++BitLength;
        }

        void WriteBits ( ulong v, int bits ) {

            for(int i = bits - 1; i >= 0; --i)
                WriteBit( ( ( v >> i ) & 1 ) != 0 );
        }

        public void WriteByte ( byte v ) {
            WriteBits( v, 8 );
        }

        /// <summary>
        /// max is an exclusive bound (as xPacket's MAX_ORDER), so v takes BitSize(max - 1) bits:
        /// 3 bits for max 5.
        /// </summary>
        public void WriteByte ( byte v, byte max ) {

            WriteBits( v, xBit.BitSize( ( byte )( max - 1 ) ) );
        }

        /// <summary>
        /// A 16-bit count of UTF-8 bytes, then the bytes. null is written as "".
        /// </summary>
        public void WriteString ( string s ) {

            byte[] bytes = Encoding.UTF8.GetBytes( s ?? "" );

            WriteBits( ( ulong )bytes.Length, 16 );
            WriteBytes( bytes, 0, bytes.Length );
        }

        /// <summary>
        /// Appends count bytes, 8 bits each, without a length prefix.
        /// </summary>
        public void WriteBytes ( byte[] data, int offset, int count ) {

            for(int i = 0; i < count; ++i)
                WriteBits( data[offset + i], 8 );
        }

        /// <summary>
        /// Appends one bit per bool, without a count.
        /// </summary>
        public void WriteBools ( bool[] bits ) {

            foreach(bool bit in bits)
                WriteBit( bit );
        }

        /// <summary>
        /// Writes the plain value without a type tag; the reader names the type (ReadObject).
        /// </summary>
        public void WriteObject ( object v ) {

            switch(Convert.GetTypeCode( v )) {
                case TypeCode.Empty: WriteString( null ); break;
                case TypeCode.Boolean: WriteBit( ( bool )v ); break;
                case TypeCode.SByte: WriteBits( ( byte )( sbyte )v, 8 ); break;
                case TypeCode.Byte: WriteBits( ( byte )v, 8 ); break;
                case TypeCode.Int16: WriteBits( ( ushort )( short )v, 16 ); break;
                case TypeCode.UInt16: WriteBits( ( ushort )v, 16 ); break;
                case TypeCode.Int32: WriteBits( ( uint )( int )v, 32 ); break;
                case TypeCode.UInt32: WriteBits( ( uint )v, 32 ); break;
                case TypeCode.Int64: WriteBits( ( ulong )( long )v, 64 ); break;
                case TypeCode.UInt64: WriteBits( ( ulong )v, 64 ); break;
                case TypeCode.Single: WriteBits( BitConverter.ToUInt32( BitConverter.GetBytes( ( float )v ), 0 ), 32 ); break;
                case TypeCode.Double: WriteBits( ( ulong )BitConverter.DoubleToInt64Bits( ( double )v ), 64 ); break;
                case TypeCode.Decimal:
                    foreach(int part in decimal.GetBits( ( decimal )v ))
                        WriteBits( ( uint )part, 32 );
                    break;
                case TypeCode.DateTime: WriteBits( ( ulong )( ( DateTime )v ).ToBinary(), 64 ); break;
                case TypeCode.String: WriteString( ( string )v ); break;
                default: throw new NotSupportedException( v.GetType().ToString() );
            }
        }
        #endregion

        #region Read

        bool ReadBit () {

            if(Position >= BitLength)
                throw new EndOfStreamException( "xBitStream Position=" + Position + " Length=" + BitLength );

            bool v = ( Buffer[Position >> 3] & ( 0x80 >> ( Position & 7 ) ) ) != 0;
            ++Position;
            return v;
        }

        ulong ReadBits ( int bits ) {

            ulong v = 0;

            for(int i = 0; i < bits; ++i)
                v = ( v << 1 ) | ( ReadBit() ? 1UL : 0UL );

            return v;
        }

        public byte ReadByte () {
            return ( byte )ReadBits( 8 );
        }

        public byte ReadByte ( byte max ) {
            return ( byte )ReadBits( xBit.BitSize( ( byte )( max - 1 ) ) );
        }

        public string ReadString () {

            byte[] bytes = new byte[ReadBits( 16 )];

            for(int i = 0; i < bytes.Length; ++i)
                bytes[i] = ( byte )ReadBits( 8 );

            return Encoding.UTF8.GetString( bytes );
        }

        /// <summary>
        /// Returns the bits from Position to the written end and moves Position there.
        /// </summary>
        public bool[] ReadAfter () {

            bool[] bits = new bool[Math.Max( 0, BitLength - Position )];

            for(int i = 0; i < bits.Length; ++i)
                bits[i] = ReadBit();

            return bits;
        }

        /// <summary>
        /// t is a column's xData* cell type or a plain type; returns the boxed plain value, of
        /// exactly the type WriteObject was given.
        /// </summary>
        public object ReadObject ( Type t ) {

            Type plain;
            if(DataTypes.TryGetValue( t, out plain ))
                t = plain;

            switch(Type.GetTypeCode( t )) {
                case TypeCode.Boolean: return ReadBit();
                case TypeCode.SByte: return ( sbyte )( byte )ReadBits( 8 );
                case TypeCode.Byte: return ( byte )ReadBits( 8 );
                case TypeCode.Int16: return ( short )( ushort )ReadBits( 16 );
                case TypeCode.UInt16: return ( ushort )ReadBits( 16 );
                case TypeCode.Int32: return ( int )( uint )ReadBits( 32 );
                case TypeCode.UInt32: return ( uint )ReadBits( 32 );
                case TypeCode.Int64: return ( long )ReadBits( 64 );
                case TypeCode.UInt64: return ReadBits( 64 );
                case TypeCode.Single: return BitConverter.ToSingle( BitConverter.GetBytes( ( uint )ReadBits( 32 ) ), 0 );
                case TypeCode.Double: return BitConverter.Int64BitsToDouble( ( long )ReadBits( 64 ) );
                case TypeCode.Decimal:
                    int[] parts = new int[4];
                    for(int i = 0; i < 4; ++i)
                        parts[i] = ( int )( uint )ReadBits( 32 );
                    return new decimal( parts );
                case TypeCode.DateTime: return DateTime.FromBinary( ( long )ReadBits( 64 ) );
                case TypeCode.String: return ReadString();
                default: throw new NotSupportedException( t.ToString() );
            }
        }
        #endregion

        /// <summary>
        /// All written bits from bit 0, whatever Position is, in ceil(Length / 8) bytes; the last
        /// byte is zero-padded. A stream given these bytes by WriteBytes reads the same values.
        /// </summary>
        public byte[] ToByteArray () {

            byte[] bytes = new byte[( BitLength + 7 ) >> 3];
            System.Buffer.BlockCopy( Buffer, 0, bytes, 0, bytes.Length );
            return bytes;
        }
    }
}
