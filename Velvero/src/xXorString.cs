/*
 * Keeps a string as two masked copies, each made by XORing every UTF-16 code unit with a different
 * static char key. The constructors and the Value setter fill both copies from the same input. The
 * Value getter unmasks both and throws if they disagree, so setting only one of the public fields
 * makes the next read throw. Conversions, concatenation, ToString, Equals and GetHashCode all read
 * through that getter.
 */
using System; using System.Diagnostics;
namespace Velvero
{
	[Serializable]
	public class xXorString {
		/// <summary>
		/// Both keys are static, so they are not serialized with an instance. Stored copies read
		/// back correctly only under the key values they were written with.
		/// </summary>
		public static char sKey1 = '庢';
		public static char sKey2 = '쉾';
		public string _Value1;
		public string _Value2;
		public xXorString() { _Value1 = XOR1(""); _Value2 = XOR2(""); }
		public xXorString( string Value) { _Value1 = XOR1(Value); _Value2 = XOR2(Value); }
		public xXorString( object Value) { string Stirng = xConvert.ToString(Value); _Value1 = XOR1(Stirng); _Value2 = XOR2(Stirng); }
		public static string XOR1( string Data) {
			// A null input stays null in both copies, so the getter sees null == null and returns
			// null. ToString, Equals and GetHashCode then throw NullReferenceException.
			if (Data == null) return Data;
			var Buffer = Data.ToCharArray();
			// char ^ char is computed as an int between 0 and 65535, so the cast back to char
			// loses nothing and the string length is preserved.
			for (var i = 0; i < Buffer.Length; i++) Buffer[i] = (char)(Buffer[i] ^ sKey1);
			return new string(Buffer);
		}
		public static string XOR2( string Data) {
			if (Data == null) return Data;
			var Buffer = Data.ToCharArray();
			for (var i = 0; i < Buffer.Length; i++) Buffer[i] = (char)(Buffer[i] ^ sKey2);
			return new string(Buffer);
		}
		public string Value {
			get {
				string String1;
				string String2;
				String1 = XOR1(_Value1);
				String2 = XOR2(_Value2);
				if(String1 == String2) return String1; else throw new Exception("Error : XOR");
			}
			set {
				_Value1 = XOR1(value);
				_Value2 = XOR2(value);
			}
		}
		public override string ToString() { return Value.ToString(); }
		public static implicit operator xXorString(string Value) { return new xXorString(Value); }
		public static implicit operator xXorString(sbyte Value) { return new xXorString(Value); }
		public static implicit operator xXorString(byte Value) { return new xXorString(Value); }
		public static implicit operator xXorString(short Value) { return new xXorString(Value); }
		public static implicit operator xXorString(ushort Value) { return new xXorString(Value); }
		public static implicit operator xXorString(int Value) { return new xXorString(Value); }
		public static implicit operator xXorString(uint Value) { return new xXorString(Value); }
		public static implicit operator xXorString(long Value) { return new xXorString(Value); }
		public static implicit operator xXorString(ulong Value) { return new xXorString(Value); }
		public static implicit operator xXorString(float Value) { return new xXorString(Value); }
		public static implicit operator xXorString(double Value) { return new xXorString(Value); }
		public static implicit operator xXorString(DateTime Value) { return new xXorString(Value); }
		public static implicit operator string(xXorString Object) { return xConvert.ToString(Object.Value); }
		public static implicit operator sbyte(xXorString Object) { return xConvert.ToSByte(Object.Value); }
		public static implicit operator byte(xXorString Object) { return xConvert.ToByte(Object.Value); }
		public static implicit operator short(xXorString Object) { return xConvert.ToInt16(Object.Value); }
		public static implicit operator ushort(xXorString Object) { return xConvert.ToUInt16(Object.Value); }
		public static implicit operator int(xXorString Object) { return xConvert.ToInt32(Object.Value); }
		public static implicit operator uint(xXorString Object) { return xConvert.ToUInt32(Object.Value); }
		public static implicit operator long(xXorString Object) { return xConvert.ToInt64(Object.Value); }
		public static implicit operator ulong(xXorString Object) { return xConvert.ToUInt64(Object.Value); }
		public static implicit operator float(xXorString Object) { return xConvert.ToSingle(Object.Value); }
		public static implicit operator double(xXorString Object) { return xConvert.ToDouble(Object.Value); }
		public static implicit operator DateTime(xXorString Object) { return xConvert.ToDateTime(Object.Value); }
		public static string operator + (string a, xXorString b) { return a + b.Value; }
		public static string operator + (xXorString a, string b) { return a.Value + b; }
		public override bool Equals(object a) { return Value.Equals(xConvert.ToString(a)); }
		/// <summary>
		/// A call with one argument binds to the override above rather than here, because C#
		/// prefers the candidate that needs no default argument. This overload is reached only when
		/// a StringComparison is passed.
		/// </summary>
		public bool Equals(object a, StringComparison b = StringComparison.Ordinal) { return Value.Equals(xConvert.ToString(a), b); }
		public override int GetHashCode() { return Value.GetHashCode(); }
	}
}
