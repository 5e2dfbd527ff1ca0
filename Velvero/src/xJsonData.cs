/*
 * Wraps one decoded JSON value, which is a Dictionary<string, xJsonData> for an object, a
 * List<xJsonData> for an array, or a boxed scalar, and copies such a tree into existing .NET
 * objects. The constructor is private, so instances come only from the implicit conversions, and
 * the reverse conversions unwrap by cast. Mapping walks the data by its shape: object members go
 * to xObject.SetValue by key, array items are converted or built one element at a time, and
 * scalars are converted to the target's type. Callers must use the returned object, because an
 * array or scalar target is replaced rather than filled.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Velvero
{
    // JSON Data Model //
    public sealed class xJsonData
    {
        private object mValue;
        private xJsonData(object Value) { this.Value = Value; }
        public object Value { get { return mValue; } set { mValue = value; } }
        /// <summary>
        /// Throws InvalidCastException when the wrapped value is not an object dictionary, and
        /// KeyNotFoundException on a missing key. The setter adds a new key or replaces an existing
        /// one.
        /// </summary>
        public xJsonData this[string Key] { get { return ((Dictionary<string, xJsonData>)Value)[Key]; } set { ((Dictionary<string, xJsonData>)Value)[Key] = value; } }
        /// <summary>
        /// Read-only: array items can be replaced only through the list itself.
        /// </summary>
        public xJsonData this[int Index] { get { return ((List<xJsonData>)Value)[Index]; } }
        public override string ToString() { return Value.ToString(); }
        public object Mapping(object Target) { return Mapping(Target, this); }
        public static object Mapping(object Target, string JsonString)
        {
            // Null or empty text leaves Target as passed, without calling the decoder.
            if (String.IsNullOrEmpty(JsonString)) { return Target; }
            return Mapping(Target, xJson.Decode(JsonString));
        }
        public static object Mapping(object Target, xJsonData Data)
        {
            if (Data == null) { return Target; }
            // Any exception during the walk is swallowed and Target is returned as it stood.
            // Members or items set before the failure remain, and a null Target comes back as
            // null.
            try
            {
                Type DataClassType = Data.Value.GetType();
                if (DataClassType == typeof(Dictionary<string, xJsonData>))
                {
                    // The cast goes through the implicit conversion further down, which unwraps
                    // Value.
                    Dictionary<string, xJsonData>.Enumerator Enumerator = ((Dictionary<string, xJsonData>)Data).GetEnumerator();
                    while (Enumerator.MoveNext())
                    {
                        xObject.SetValue(Target, Enumerator.Current.Key, Enumerator.Current.Value);
                    }
                }
                else if (DataClassType == typeof(List<xJsonData>))
                {
                    if (Target is IList && Target.GetType().IsGenericType)
                    {
                        IList TargetList = (IList)Target;
                        // Takes the element type from the first generic argument. An ArrayList or
                        // an array goes on to the branches below.
                        Type GenericArgumentType = Target.GetType().GetGenericArguments()[0];
                        List<xJsonData>.Enumerator Enumerator = ((List<xJsonData>)Data).GetEnumerator();
                        while (Enumerator.MoveNext())
                        {
                            // Value types and strings are converted from the raw decoded value.
                            // Other element types get the element's whole wrapper, so their nested
                            // data is still available to the builder.
                            TargetList.Add(GenericArgumentType.IsValueType || GenericArgumentType == typeof(string) ? xConvert.ChangeType(Enumerator.Current.Value, GenericArgumentType) : xObject.CreateInstance1(GenericArgumentType, Enumerator.Current));
                        }
                    }
                    else if (Target is ArrayList)
                    {
                        ArrayList TargetList = (ArrayList)Target;
                        // For an ArrayList the indexer's property type is object.
                        Type ItemArgumentType = Target.GetType().GetProperty("Item").PropertyType;
                        List<xJsonData>.Enumerator Enumerator = ((List<xJsonData>)Data).GetEnumerator();
                        while (Enumerator.MoveNext())
                        {
                            // A plain ArrayList (items of type object) keeps the decoded values.
                            TargetList.Add(ItemArgumentType == typeof(object) ? Enumerator.Current.Value : xObject.CreateInstance1(ItemArgumentType, Enumerator.Current));
                        }
                    }
                    else if (Target is Array)
                    {
                        // Items are collected in a temporary list because an array cannot grow.
                        // The array passed in only supplies the element type, and its own contents
                        // and length are ignored.
                        ArrayList TargetList = new ArrayList();
                        Type ItemArgumentType = Target.GetType().GetElementType();
                        List<xJsonData>.Enumerator Enumerator = ((List<xJsonData>)Data).GetEnumerator();
                        while (Enumerator.MoveNext())
                        {
                            TargetList.Add(ItemArgumentType.IsValueType || ItemArgumentType == typeof(string) ? xConvert.ChangeType(Enumerator.Current.Value, ItemArgumentType) : xObject.CreateInstance1(ItemArgumentType, Enumerator.Current));
                        }
                        // The new array has the original element type.
                        Target = TargetList.ToArray(ItemArgumentType);
                    }
                }
                else
                {
                    Type TargetClassType = Target.GetType();
                    // An exact type match reuses the decoded value. Otherwise, for example a
                    // decoded Double mapped onto an Int32 target, the value goes through
                    // xConvert.ChangeType.
                    if (TargetClassType == DataClassType)
                    {
                        Target = Data.Value;
                    }
                    else
                    {
                        Target = xConvert.ChangeType(Data.Value, TargetClassType);
                    }
                }
            }
            catch { }
            return Target;
        }

        /// <summary>
        /// Each conversion wraps the value as is, without copying dictionaries or lists.
        /// </summary>
        public static implicit operator xJsonData(String Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Boolean Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(SByte Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Byte Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Int16 Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(UInt16 Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Int32 Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(UInt32 Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Int64 Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(UInt64 Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Single Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Double Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Decimal Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(Dictionary<string, xJsonData> Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(List<xJsonData> Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(xObject Value) { return new xJsonData(Value); }
        public static implicit operator xJsonData(xMonoBehaviour Value) { return new xJsonData(Value); }

        /// <summary>
        /// Uses ToString rather than a cast, so any scalar converts; a wrapped Int32 5 gives "5".
        /// </summary>
        public static implicit operator String(xJsonData Object) { return Object.ToString(); }
        /// <summary>
        /// These conversions unbox by cast, which requires the exact boxed type. A wrapper built
        /// from an Int64, cast to Int32, throws InvalidCastException. For cross-type reads, use
        /// Mapping or a converter instead.
        /// </summary>
        public static implicit operator Boolean(xJsonData Object) { return (Boolean)Object.Value; }
        public static implicit operator SByte(xJsonData Object) { return (SByte)Object.Value; }
        public static implicit operator Byte(xJsonData Object) { return (Byte)Object.Value; }
        public static implicit operator Int16(xJsonData Object) { return (Int16)Object.Value; }
        public static implicit operator UInt16(xJsonData Object) { return (UInt16)Object.Value; }
        public static implicit operator Int32(xJsonData Object) { return (Int32)Object.Value; }
        public static implicit operator UInt32(xJsonData Object) { return (UInt32)Object.Value; }
        public static implicit operator Int64(xJsonData Object) { return (Int64)Object.Value; }
        public static implicit operator UInt64(xJsonData Object) { return (UInt64)Object.Value; }
        public static implicit operator Single(xJsonData Object) { return (Single)Object.Value; }
        public static implicit operator Double(xJsonData Object) { return (Double)Object.Value; }
        public static implicit operator Decimal(xJsonData Object) { return (Decimal)Object.Value; }
        public static implicit operator Dictionary<string, xJsonData>(xJsonData Object) { return (Dictionary<string, xJsonData>)Object.Value; }
        public static implicit operator List<xJsonData>(xJsonData Object) { return (List<xJsonData>)Object.Value; }
        public static implicit operator xObject(xJsonData Object) { return (xObject)Object.Value; }
        public static implicit operator xMonoBehaviour(xJsonData Object) { return (xMonoBehaviour)Object.Value; }
    }
}
