using System;

namespace Velvero {
    //-------------------------------------------------------------------------

    public class xXorObject {

        /// <summary>
        /// Applies, by the value's runtime type, the same mask that the matching xData* cell in
        /// xStructure uses, so xDataObject.Value reads back the plain value of every cell. Bool,
        /// DateTime, string, null and any other type are stored unmasked and come back unchanged.
        /// </summary>
        public static object XOR (object Data) {
            switch (Data) {
                case Byte v: return xXorByte.XOR1 (v);
                case SByte v: return xXorSByte.XOR (v);
                case Int16 v: return xXorShort.XOR (v);
                case UInt16 v: return xXorUShort.XOR (v);
                case Int32 v: return xXorInt.XOR1 (v);
                case UInt32 v: return xXorUInt.XOR (v);
                case Int64 v: return xXorLong.XOR1 (v);
                case UInt64 v: return xXorULong.XOR (v);
                case Single v: return xXorFloat.XOR1 (v);
                case Double v: return xXorDouble.XOR (v);
                case Decimal v: return xXorDecimal.XOR (v);
            }
            return Data;
        }
    }
}
