/*
 * Typed value holders: each xData* class keeps its value in xDataObject.RealValue and raises
 * Modify whenever that value is assigned. When the shared static UseXOR is set, the numeric
 * wrappers store the value after passing it through an xXor* helper and apply the same helper on
 * read. The Boolean, DateTime and String wrappers always store the plain value. CreateDataObject
 * builds the right wrapper from a wrapper type and a loosely typed value, the implicit conversions
 * build and unwrap wrappers, and GetDBLength picks a length string for each value type. The
 * attribute classes mark fields with index, primary-key, auto-increment or length metadata and
 * fetch it by reflection.
 */
using System;
using System.Reflection;

namespace Velvero
{
    public class xDataBool : xDataObject
    {
        /// <summary>
        /// The Value setter raises Modify, so Modify is assigned afterwards to let the constructor
        /// argument decide the starting flag.
        /// </summary>
        public xDataBool(Boolean Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// Stored without any xXor helper, whatever UseXOR says. Like the other wrappers' Value, it
        /// hides the base Value.
        /// </summary>
        public Boolean Value { get { return (Boolean)RealValue; } set { RealValue = value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataBool(Boolean Value) { return new xDataBool(Value, true); }
        /// <summary>
        /// A null wrapper converts to false rather than throwing.
        /// </summary>
        public static implicit operator Boolean(xDataBool Data) { if (Data == null) { return default(Boolean); } return Data.Value; }
    }
    public class xDataByte : xDataObject
    {
        public xDataByte(Byte Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// UseXOR is read on every access, not fixed when the value is stored. A value written with
        /// the flag in one state and read with it in the other therefore passes through XOR1 only
        /// once.
        /// </summary>
        public new Byte Value { get { return UseXOR ? xXorByte.XOR1((Byte)RealValue) : (Byte)RealValue; } set { RealValue = UseXOR ? xXorByte.XOR1(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataByte(Byte Value) { return new xDataByte(Value, true); }
        public static implicit operator Byte(xDataByte Data) { if (Data == null) { return default(Byte); } return Data.Value; }
    }
    public class xDataDateTime : xDataObject
    {
        public xDataDateTime(DateTime Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// DateTime is stored plain, like Boolean and String.
        /// </summary>
        public DateTime Value { get { return (DateTime)RealValue; } set { RealValue = value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataDateTime(DateTime Value) { return new xDataDateTime(Value, true); }
        public static implicit operator DateTime(xDataDateTime Data) { if (Data == null) { return default(DateTime); } return Data.Value; }
    }
    public class xDataDecimal : xDataObject
    {
        public xDataDecimal(Decimal Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// Same pattern as the byte wrapper, using xXorDecimal.XOR on both write and read.
        /// </summary>
        public new Decimal Value { get { return UseXOR ? xXorDecimal.XOR((Decimal)RealValue) : (Decimal)RealValue; } set { RealValue = UseXOR ? xXorDecimal.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataDecimal(Decimal Value) { return new xDataDecimal(Value, true); }
        public static implicit operator Decimal(xDataDecimal Data) { if (Data == null) { return default(Decimal); } return Data.Value; }
    }
    public class xDataDouble : xDataObject
    {
        public xDataDouble(Double Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }
        public new Double Value { get { return UseXOR ? xXorDouble.XOR((Double)RealValue) : (Double)RealValue; } set { RealValue = UseXOR ? xXorDouble.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataDouble(Double Value) { return new xDataDouble(Value, true); }
        public static implicit operator Double(xDataDouble Data) { if (Data == null) { return default(Double); } return Data.Value; }
    }
    public class xDataFloat : xDataObject
    {
        public xDataFloat(Single Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }
        /// <summary>
        /// The float wrapper uses XOR1, while the double wrapper above uses XOR; each getter
        /// applies the same helper its setter used.
        /// </summary>
        public new Single Value { get { return UseXOR ? xXorFloat.XOR1((Single)RealValue) : (Single)RealValue; } set { RealValue = UseXOR ? xXorFloat.XOR1(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataFloat(Single Value) { return new xDataFloat(Value, true); }
        public static implicit operator Single(xDataFloat Data) { if (Data == null) { return default(Single); } return Data.Value; }
    }
    public class xDataInt : xDataObject
    {
        public xDataInt(Int32 Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        public new Int32 Value { get { return UseXOR ? xXorInt.XOR1((Int32)RealValue) : (Int32)RealValue; } set { RealValue = UseXOR ? xXorInt.XOR1(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataInt(Int32 Value) { return new xDataInt(Value, true); }
        /// <summary>
        /// A null wrapper reads as 0, so a missing value and a stored zero look the same here.
        /// </summary>
        public static implicit operator Int32(xDataInt Data) { if (Data == null) { return default(Int32); } return Data.Value; }
    }
    public class xDataLong : xDataObject
    {
        public xDataLong(Int64 Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        public new Int64 Value { get { return UseXOR ? xXorLong.XOR1((Int64)RealValue) : (Int64)RealValue; } set { RealValue = UseXOR ? xXorLong.XOR1(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataLong(Int64 Value) { return new xDataLong(Value, true); }
        public static implicit operator Int64(xDataLong Data) { if (Data == null) { return default(Int64); } return Data.Value; }
    }
    public class xDataObject
    {
        /// <summary>
        /// Holds the stored form. For numeric wrappers with UseXOR set this is the helper's output,
        /// not the value itself, so read through Value rather than this field.
        /// </summary>
        [xReadOnly] public Object RealValue;
        /// <summary>
        /// Set by every Value assignment. Nothing in this class clears it, so callers reset it
        /// themselves.
        /// </summary>
        [xReadOnly] public Boolean Modify;
        /// <summary>
        /// Static, so it is shared by every wrapper of every type.
        /// </summary>
        public static Boolean UseXOR = true;

        /// <summary>
        /// Picks the wrapper by exact type match. A value of the exact boxed type is taken as is,
        /// anything else goes through the matching Convert method, and a failed conversion gives
        /// the type's default. For xDataInt, "42" gives 42, 3.7 gives 4 and "abc" gives 0.
        /// </summary>
        public static xDataObject CreateDataObject(Type Type, Object Value, Boolean Modify)
        {
            if (Type == typeof(xDataBool))
            {
                Boolean Result_Value;
                if (Value is Boolean)
                {
                    Result_Value = (Boolean)Value;
                }
                else
                {
                    // Convert.ToBoolean turns a nonzero number into true, but a string must read
                    // "True" or "False", so "1" or "yes" throws and becomes false.
                    try { Result_Value = Convert.ToBoolean(Value); }
                    catch { Result_Value = default(Boolean); }
                }
                return new xDataBool(Result_Value, Modify);
            }
            else if (Type == typeof(xDataSByte))
            {
                SByte Result_Value;
                if (Value is SByte)
                {
                    Result_Value = (SByte)Value;
                }
                else
                {
                    // Values outside -128..127, such as 200, overflow and fall back to 0.
                    try { Result_Value = Convert.ToSByte(Value); }
                    catch { Result_Value = default(SByte); }
                }
                return new xDataSByte(Result_Value, Modify);
            }
            else if (Type == typeof(xDataByte))
            {
                Byte Result_Value;
                if (Value is Byte)
                {
                    Result_Value = (Byte)Value;
                }
                else
                {
                    // 300 overflows Convert.ToByte and gives 0 rather than wrapping to 44.
                    try { Result_Value = Convert.ToByte(Value); }
                    catch { Result_Value = default(Byte); }
                }
                return new xDataByte(Result_Value, Modify);
            }
            else if (Type == typeof(xDataShort))
            {
                Int16 Result_Value;
                if (Value is Int16)
                {
                    Result_Value = (Int16)Value;
                }
                else
                {
                    try { Result_Value = Convert.ToInt16(Value); }
                    catch { Result_Value = default(Int16); }
                }
                return new xDataShort(Result_Value, Modify);
            }
            else if (Type == typeof(xDataUShort))
            {
                UInt16 Result_Value;
                if (Value is UInt16)
                {
                    Result_Value = (UInt16)Value;
                }
                else
                {
                    // Negative input such as -1 overflows an unsigned type and gives 0.
                    try { Result_Value = Convert.ToUInt16(Value); }
                    catch { Result_Value = default(UInt16); }
                }
                return new xDataUShort(Result_Value, Modify);
            }
            else if (Type == typeof(xDataInt))
            {
                Int32 Result_Value;
                // A boxed Int64 is not an Int32 here, so it takes the Convert path, and 5000000000
                // overflows and gives 0.
                if (Value is Int32)
                {
                    Result_Value = (Int32)Value;
                }
                else
                {
                    try { Result_Value = Convert.ToInt32(Value); }
                    catch { Result_Value = default(Int32); }
                }
                return new xDataInt(Result_Value, Modify);
            }
            else if (Type == typeof(xDataUInt))
            {
                UInt32 Result_Value;
                if (Value is UInt32)
                {
                    Result_Value = (UInt32)Value;
                }
                else
                {
                    try { Result_Value = Convert.ToUInt32(Value); }
                    catch { Result_Value = default(UInt32); }
                }
                return new xDataUInt(Result_Value, Modify);
            }
            else if (Type == typeof(xDataLong))
            {
                Int64 Result_Value;
                if (Value is Int64)
                {
                    Result_Value = (Int64)Value;
                }
                else
                {
                    try { Result_Value = Convert.ToInt64(Value); }
                    catch { Result_Value = default(Int64); }
                }
                return new xDataLong(Result_Value, Modify);
            }
            else if (Type == typeof(xDataULong))
            {
                UInt64 Result_Value;
                if (Value is UInt64)
                {
                    Result_Value = (UInt64)Value;
                }
                else
                {
                    // Negative values overflow and give 0, as with the other unsigned types.
                    try { Result_Value = Convert.ToUInt64(Value); }
                    catch { Result_Value = default(UInt64); }
                }
                return new xDataULong(Result_Value, Modify);
            }
            else if (Type == typeof(xDataFloat))
            {
                Single Result_Value;
                if (Value is Single)
                {
                    Result_Value = (Single)Value;
                }
                else
                {
                    try { Result_Value = Convert.ToSingle(Value); }
                    catch { Result_Value = default(Single); }
                }
                return new xDataFloat(Result_Value, Modify);
            }
            else if (Type == typeof(xDataDouble))
            {
                Double Result_Value;
                if (Value is Double)
                {
                    Result_Value = (Double)Value;
                }
                else
                {
                    // A string is parsed with the current culture's number format.
                    try { Result_Value = Convert.ToDouble(Value); }
                    catch { Result_Value = default(Double); }
                }
                return new xDataDouble(Result_Value, Modify);
            }
            else if (Type == typeof(xDataDecimal))
            {
                Decimal Result_Value;
                if (Value is Decimal)
                {
                    Result_Value = (Decimal)Value;
                }
                else
                {
                    try { Result_Value = Convert.ToDecimal(Value); }
                    catch { Result_Value = default(Decimal); }
                }
                return new xDataDecimal(Result_Value, Modify);
            }
            else if (Type == typeof(xDataDateTime))
            {
                DateTime Result_Value;
                if (Value is DateTime)
                {
                    Result_Value = (DateTime)Value;
                }
                else
                {
                    // A string is parsed with the current culture's date format. Unparseable text
                    // gives DateTime's default, not an error.
                    try { Result_Value = Convert.ToDateTime(Value); }
                    catch { Result_Value = default(DateTime); }
                }
                return new xDataDateTime(Result_Value, Modify);
            }
            else if (Type == typeof(xDataString))
            {
                String Result_Value;
                if (Value is String)
                {
                    Result_Value = (String)Value;
                }
                else
                {
                    // Non-string values become their string form, so an Int32 5 gives "5".
                    try { Result_Value = Convert.ToString(Value); }
                    catch { Result_Value = default(String); }
                }
                return new xDataString(Result_Value, Modify);
            }
            else
            {
                // Any other type, including xDataObject itself, gets a plain wrapper that stores
                // Value through the base setter.
                return new xDataObject(Value, Modify);
            }
        }
        /// <summary>
        /// Lets subclasses skip the public constructor, whose base Value setter would store through
        /// xXorObject rather than the subclass's own helper.
        /// </summary>
        protected xDataObject() { }
        public xDataObject(Object Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// Subclasses hide this property rather than override it. Through an xDataObject reference
        /// this getter runs and applies xXorObject.XOR to whatever a subclass stored, so typed
        /// reads should go through the subclass type.
        /// </summary>
        public Object Value { get { return UseXOR ? xXorObject.XOR(RealValue) : RealValue; } set { RealValue = UseXOR ? xXorObject.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        /// <summary>
        /// Each of these builds the matching typed wrapper, already marked modified.
        /// </summary>
        public static implicit operator xDataObject(String Value) { return new xDataString(Value, true); }
        public static implicit operator xDataObject(Boolean Value) { return new xDataBool(Value, true); }
        public static implicit operator xDataObject(SByte Value) { return new xDataSByte(Value, true); }
        public static implicit operator xDataObject(Byte Value) { return new xDataByte(Value, true); }
        public static implicit operator xDataObject(Int16 Value) { return new xDataShort(Value, true); }
        public static implicit operator xDataObject(UInt16 Value) { return new xDataUShort(Value, true); }
        public static implicit operator xDataObject(Int32 Value) { return new xDataInt(Value, true); }
        public static implicit operator xDataObject(UInt32 Value) { return new xDataUInt(Value, true); }
        public static implicit operator xDataObject(Int64 Value) { return new xDataLong(Value, true); }
        public static implicit operator xDataObject(UInt64 Value) { return new xDataULong(Value, true); }
        public static implicit operator xDataObject(Single Value) { return new xDataFloat(Value, true); }
        public static implicit operator xDataObject(Double Value) { return new xDataDouble(Value, true); }
        public static implicit operator xDataObject(DateTime Value) { return new xDataDateTime(Value, true); }
        public static implicit operator xDataObject(Decimal Value) { return new xDataDecimal(Value, true); }

        /// <summary>
        /// A null wrapper gives null here and zero or default for the conversions below.
        /// </summary>
        public static implicit operator String(xDataObject Data) { if (Data == null) { return null; } return Data.ToString(); }
        /// <summary>
        /// These go through the base Value and unbox by exact type. Casting a wrapper whose base
        /// Value is a boxed Int32 to Int64, for example, throws InvalidCastException.
        /// </summary>
        public static implicit operator Boolean(xDataObject Data) { if (Data == null) { return false; } return (Boolean)Data.Value; }
        public static implicit operator SByte(xDataObject Data) { if (Data == null) { return 0; } return (SByte)Data.Value; }
        public static implicit operator Byte(xDataObject Data) { if (Data == null) { return 0; } return (Byte)Data.Value; }
        public static implicit operator Int16(xDataObject Data) { if (Data == null) { return 0; } return (Int16)Data.Value; }
        public static implicit operator UInt16(xDataObject Data) { if (Data == null) { return 0; } return (UInt16)Data.Value; }
        public static implicit operator Int32(xDataObject Data) { if (Data == null) { return 0; } return (Int32)Data.Value; }
        public static implicit operator UInt32(xDataObject Data) { if (Data == null) { return 0; } return (UInt32)Data.Value; }
        public static implicit operator Int64(xDataObject Data) { if (Data == null) { return 0; } return (Int64)Data.Value; }
        public static implicit operator UInt64(xDataObject Data) { if (Data == null) { return 0; } return (UInt64)Data.Value; }
        public static implicit operator Single(xDataObject Data) { if (Data == null) { return 0; } return (Single)Data.Value; }
        public static implicit operator Double(xDataObject Data) { if (Data == null) { return 0; } return (Double)Data.Value; }
        public static implicit operator DateTime(xDataObject Data) { if (Data == null) { return default(DateTime); } return (DateTime)Data.Value; }
        public static implicit operator Decimal(xDataObject Data) { if (Data == null) { return default(Decimal); } return (Decimal)Data.Value; }

        /// <summary>
        /// Returns the length from an xDataLengthAttribute found on the wrapper's class, if there
        /// is one. Otherwise it maps the runtime type of the base Value to a fixed string, such as
        /// "11" for an Int32 or "20,4" for a Decimal.
        /// </summary>
        public String GetDBLength()
        {
            String Length = null;
            xDataLengthAttribute xLen = xDataLengthAttribute.GetAttribute(this.GetType());
            if (xLen != null)
            {
                Length = xLen.Length;
            }
            else
            {
                // The match is on the value's runtime type, not on the wrapper class, and the
                // first case that fits wins.
                switch (Value)
                {
                    case Boolean _: { Length = "1"; break; }
                    case SByte _: { Length = "4"; break; }
                    case Byte _: { Length = "4"; break; }
                    case Int16 _: { Length = "6"; break; }
                    case UInt16 _: { Length = "6"; break; }
                    case Int32 _: { Length = "11"; break; }
                    case UInt32 _: { Length = "11"; break; }
                    case Int64 _: { Length = "20"; break; }
                    case UInt64 _: { Length = "20"; break; }
                    // Single, Double and DateTime map to an empty string, which is not null and so
                    // does not throw below.
                    case Single _: { Length = ""; break; }
                    case Double _: { Length = ""; break; }
                    case DateTime _: { Length = ""; break; }
                    case Decimal _: { Length = "20,4"; break; }
                    case String _: { Length = "32"; break; }
                }
            }
            // Reached for a null Value or a type not listed above; the message carries the value.
            if (Length == null) { throw new xException("Value=" + Value); }
            return Length;
        }
    }

    public class xDataSByte : xDataObject
    {
        public xDataSByte(SByte Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        public new SByte Value { get { return UseXOR ? xXorSByte.XOR((SByte)RealValue) : (SByte)RealValue; } set { RealValue = UseXOR ? xXorSByte.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataSByte(SByte Value) { return new xDataSByte(Value, true); }
        public static implicit operator SByte(xDataSByte Data) { if (Data == null) { return default(SByte); } return Data.Value; }
    }
    public class xDataShort : xDataObject
    {
        public xDataShort(Int16 Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        public new Int16 Value { get { return UseXOR ? xXorShort.XOR((Int16)RealValue) : (Int16)RealValue; } set { RealValue = UseXOR ? xXorShort.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataShort(Int16 Value) { return new xDataShort(Value, true); }
        public static implicit operator Int16(xDataShort Data) { if (Data == null) { return default(Int16); } return Data.Value; }
    }
    public class xDataString : xDataObject
    {
        public xDataString(String Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// Stored plain, so a null string is kept as null and UseXOR has no effect.
        /// </summary>
        public new String Value { get { return (String)RealValue; } set { RealValue = value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataString(String Value) { return new xDataString(Value, true); }
        public static implicit operator String(xDataString Data) { if (Data == null) { return default(String); } return Data.Value; }
    }
    public class xDataUInt : xDataObject
    {
        public xDataUInt(UInt32 Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// The setter is private, so outside code cannot reassign an xDataUInt after construction.
        /// A new value needs a new wrapper, for example through the implicit conversion.
        /// </summary>
        public new UInt32 Value { get { return UseXOR ? xXorUInt.XOR((UInt32)RealValue) : (UInt32)RealValue; } private set { RealValue = UseXOR ? xXorUInt.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataUInt(UInt32 Value) { return new xDataUInt(Value, true); }
        public static implicit operator UInt32(xDataUInt Data) { if (Data == null) { return default(UInt32); } return Data.Value; }
    }
    public class xDataULong : xDataObject
    {
        public xDataULong(UInt64 Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        /// <summary>
        /// Same round-trip rule as the other numeric wrappers, using xXorULong.XOR.
        /// </summary>
        public new UInt64 Value { get { return UseXOR ? xXorULong.XOR((UInt64)RealValue) : (UInt64)RealValue; } set { RealValue = UseXOR ? xXorULong.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataULong(UInt64 Value) { return new xDataULong(Value, true); }
        public static implicit operator UInt64(xDataULong Data) { if (Data == null) { return default(UInt64); } return Data.Value; }
    }
    public class xDataUShort : xDataObject
    {
        public xDataUShort(UInt16 Value, Boolean Modify)
        {
            this.Value = Value;
            this.Modify = Modify;
        }

        public new UInt16 Value { get { return UseXOR ? xXorUShort.XOR((UInt16)RealValue) : (UInt16)RealValue; } set { RealValue = UseXOR ? xXorUShort.XOR(value) : value; Modify = true; } }
        public override string ToString() { return Value.ToString(); }
        public static implicit operator xDataUShort(UInt16 Value) { return new xDataUShort(Value, true); }
        public static implicit operator UInt16(xDataUShort Data) { if (Data == null) { return default(UInt16); } return Data.Value; }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class xDataIndexKeyAttribute : Attribute
    {
        public String KeyName;
        public xDataIndexKeyAttribute(String KeyName)
        {
            this.KeyName = KeyName;
        }
        /// <summary>
        /// Returns the first matching attribute, or null when the field has none.
        /// xDataPrimaryKeyAttribute derives from this class, so a primary-key field is also found
        /// here, with KeyName "Primary".
        /// </summary>
        public static xDataIndexKeyAttribute GetAttribute(FieldInfo Info)
        {
            object[] attrs = Info.GetCustomAttributes(typeof(xDataIndexKeyAttribute), true);
            // The loop body returns on its first pass, so at most one attribute is examined.
            for (int i = 0; i < attrs.Length; i++) { return (xDataIndexKeyAttribute)attrs[i]; }
            return null;
        }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class xDataPrimaryKeyAttribute : xDataIndexKeyAttribute
    {
        /// <summary>
        /// Fixes KeyName so that primary keys go through the same index-key lookup.
        /// </summary>
        public xDataPrimaryKeyAttribute() : base("Primary") { }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class xDataAutoIncrementAttribute : Attribute
    {
        /// <summary>
        /// The attribute carries no data; null means the field has no auto-increment mark.
        /// </summary>
        public static xDataAutoIncrementAttribute GetAttribute(FieldInfo Info)
        {
            object[] attrs = Info.GetCustomAttributes(typeof(xDataAutoIncrementAttribute), true);
            for (int i = 0; i < attrs.Length; i++) { return (xDataAutoIncrementAttribute)attrs[i]; }
            return null;
        }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class xDataLengthAttribute : Attribute
    {
        public String Length { get; private set; }
        public xDataLengthAttribute(String Length)
        {
            this.Length = Length;
        }
        /// <summary>
        /// An integer length is stored as its string form, so 32 and "32" end up the same.
        /// </summary>
        public xDataLengthAttribute(Int32 Length)
        {
            this.Length = Length.ToString();
        }
        /// <summary>
        /// Reads from a type rather than a field; GetDBLength passes the wrapper's runtime class
        /// here.
        /// </summary>
        public static xDataLengthAttribute GetAttribute(Type Type)
        {
            object[] attrs = Type.GetCustomAttributes(typeof(xDataLengthAttribute), true);
            for (int i = 0; i < attrs.Length; i++) { return (xDataLengthAttribute)attrs[i]; }
            return null;
        }
    }
}
