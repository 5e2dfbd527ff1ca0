namespace Velvero
{
    using System;
    [Serializable]
    public class xVersion
    {
        public int Value;

        public xVersion(string Version)
        {
            SetVersion(Version);
        }

        public xVersion(int Version)
        {
            SetVersion(Version);
        }

        public xVersion(int v1, int v2, int v3, int v4)
        {
            SetVersion(v1, v2, v3, v4);
        }

        public void SetVersion(string Version)
        {
            string[] Values = Version.Split('.');
            byte v1 = Values.Length > 0 ? byte.Parse(Values[0]) : (byte)0;
            byte v2 = Values.Length > 1 ? byte.Parse(Values[1]) : (byte)0;
            byte v3 = Values.Length > 2 ? byte.Parse(Values[2]) : (byte)0;
            byte v4 = Values.Length > 3 ? byte.Parse(Values[3]) : (byte)0;
            this.Value = (v1 << 24) | (v2 << 16) | (v3 << 8) | (v4);
        }

        public void SetVersion(int Version)
        {
            this.Value = Version;
        }

        public void SetVersion(int v1, int v2, int v3, int v4)
        {
            // Parts are shifted without masking, so each must be 0 to 255 to come back unchanged
            // from GetVersion.
            this.Value = (v1 << 24) | (v2 << 16) | (v3 << 8) | (v4);
        }

        public byte[] GetVersion()
        {
            // Each byte cast keeps the low 8 bits after the shift, which reverses the packing in
            // SetVersion.
            return new byte[]{ (byte)(this.Value >> 24), (byte)(this.Value >> 16), (byte)(this.Value >> 8), (byte)(this.Value) };
        }

        public override string ToString()
        {
            byte[] v = GetVersion();
            return string.Format("{0}.{1}.{2}.{3}", v[0], v[1], v[2], v[3]);
        }

        public static int ToVersion(int v1, int v2, int v3, int v4)
        {
            // Returns the packed int through the implicit int conversion.
            return new xVersion(v1, v2, v3, v4);
        }

        public static int ToVersion(string Version)
        {
            return new xVersion(Version);
        }

        public static implicit operator xVersion(string Value)
        {
            return new xVersion(Value);
        }

        public static implicit operator xVersion(int Value)
        {
            return new xVersion(Value);
        }

        /// <summary>
        /// The conversions and operators read Value directly, so a null xVersion throws
        /// NullReferenceException, except in == and != between two xVersions.
        /// </summary>
        public static implicit operator string(xVersion Version)
        {
            return Version.ToString();
        }

        public static implicit operator int(xVersion Version)
        {
            return Version.Value;
        }

        public static bool operator <(xVersion a, xVersion b)
        {
            return a.Value < b.Value;
        }

        public static bool operator <(xVersion a, int b)
        {
            return a.Value < b;
        }

        public static bool operator <(int a, xVersion b)
        {
            return a < b.Value;
        }

        public static bool operator >(xVersion a, xVersion b)
        {
            return a.Value > b.Value;
        }

        public static bool operator >(xVersion a, int b)
        {
            return a.Value > b;
        }

        public static bool operator >(int a, xVersion b)
        {
            return a > b.Value;
        }

        public static bool operator <=(xVersion a, xVersion b)
        {
            return a.Value <= b.Value;
        }

        public static bool operator <=(xVersion a, int b)
        {
            return a.Value <= b;
        }

        public static bool operator <=(int a, xVersion b)
        {
            return a <= b.Value;
        }

        public static bool operator >=(xVersion a, xVersion b)
        {
            return a.Value >= b.Value;
        }

        public static bool operator >=(xVersion a, int b)
        {
            return a.Value >= b;
        }

        public static bool operator >=(int a, xVersion b)
        {
            return a >= b.Value;
        }

        public static bool operator ==(xVersion a, xVersion b)
        {
            // Null-conditional access makes two null versions equal and a null against a non-null
            // unequal.
            return a?.Value == b?.Value;
        }

        public static bool operator ==(xVersion a, int b)
        {
            return a.Value == b;
        }

        public static bool operator ==(int a, xVersion b)
        {
            return a == b.Value;
        }

        public static bool operator !=(xVersion a, xVersion b)
        {
            return a?.Value != b?.Value;
        }

        public static bool operator !=(xVersion a, int b)
        {
            return a.Value != b;
        }

        public static bool operator !=(int a, xVersion b)
        {
            return a != b.Value;
        }

        /// <summary>
        /// Returns an int, not an xVersion; the implicit int conversion turns it back into a
        /// version if needed.
        /// </summary>
        public static int operator +(xVersion a, int b)
        {
            return a.Value + b;
        }

        public static int operator +(int a, xVersion b)
        {
            return a + b.Value;
        }

        public static xVersion operator ++(xVersion a)
        {
            return (xVersion)(a.Value + 1);
        }

        public static xVersion operator --(xVersion a)
        {
            return (xVersion)(a.Value - 1);
        }

        public override bool Equals(object a)
        {
            // An xVersion argument compares by Value. Any other object goes to int.Equals(object),
            // which is true only for a boxed int with the same value, so a string or null gives
            // false.
            return this.Value.Equals(a is xVersion v ? v.Value : a);
        }

        public override int GetHashCode()
        {
            // Equal Values give equal hashes, which matches Equals.
            return this.Value;
        }
    }
}
