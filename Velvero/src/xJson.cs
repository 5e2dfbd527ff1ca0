/*
 * Converts between JSON text and xJsonData trees with a hand-written recursive-descent parser and
 * a StringBuilder writer. Decode drives the parser. Every parse routine shares one character index
 * passed by ref, reads from it, and leaves it just past what it consumed. ParseValue recurses into
 * objects and arrays and hands strings and numbers to ParseString and ParseNumber. Encode walks
 * any object graph through EncodeValue, which unwraps xJsonData, picks a JSON form by runtime
 * type, and recurses into dictionaries, sequences and public fields; EncodeString quotes every key
 * and text value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Velvero
{
    /// <summary>
    /// JSON text to an xJsonData tree and back. Objects decode to Dictionary&lt;string, xJsonData&gt;,
    /// arrays to List&lt;xJsonData&gt;, integers to Int32 (Int64 when larger), other numbers to Double,
    /// and a JSON null to a null reference.
    /// </summary>
    public static class xJson
    {
        #region DECODE

        /// <summary>
        /// Null or empty text gives null. Malformed text throws FormatException.
        /// </summary>
        public static xJsonData Decode(string JsonString)
        {
            if (String.IsNullOrEmpty(JsonString)) { return null; }
            int Index = 0;
            xJsonData Data = ParseValue(JsonString, ref Index);
            // Only whitespace may follow the top-level value: for "1 2" ParseValue stops at index
            // 1, SkipSpace moves to 2, and 2 differs from the length 3, so FormatException is
            // thrown.
            SkipSpace(JsonString, ref Index);
            if (Index != JsonString.Length) { throw new FormatException("JSON: unexpected text at " + Index); }
            return Data;
        }

        private static void SkipSpace(string Text, ref int Index)
        {
            while (Index < Text.Length && Char.IsWhiteSpace(Text[Index])) { Index++; }
        }

        /// <summary>
        /// Skips whitespace and peeks at the next character without consuming it; each caller
        /// advances Index itself once the character is accepted. Running out of text here is a
        /// FormatException.
        /// </summary>
        private static char Expect(string Text, ref int Index)
        {
            SkipSpace(Text, ref Index);
            if (Index >= Text.Length) { throw new FormatException("JSON: unexpected end"); }
            return Text[Index];
        }

        private static xJsonData ParseValue(string Text, ref int Index)
        {
            char c = Expect(Text, ref Index);
            switch (c)
            {
                case '{':
                    {
                        Dictionary<string, xJsonData> Members = new Dictionary<string, xJsonData>();
                        // Steps past '{'; the early check lets "{}" or "{ }" return an empty
                        // dictionary before the loop demands a quoted key.
                        Index++;
                        if (Expect(Text, ref Index) == '}') { Index++; return Members; }
                        while (true)
                        {
                            if (Expect(Text, ref Index) != '"') { throw new FormatException("JSON: key expected at " + Index); }
                            string Key = ParseString(Text, ref Index);
                            if (Expect(Text, ref Index) != ':') { throw new FormatException("JSON: ':' expected at " + Index); }
                            Index++;
                            // A repeated key overwrites the earlier value, so {"a":1,"a":2} keeps
                            // 2.
                            Members[Key] = ParseValue(Text, ref Index);
                            c = Expect(Text, ref Index);
                            // The separator is consumed before it is checked, hence the Index - 1
                            // in the message. After a comma the loop demands a key again, so
                            // {"a":1,} fails with 'key expected'.
                            Index++;
                            if (c == '}') { return Members; }
                            if (c != ',') { throw new FormatException("JSON: ',' expected at " + (Index - 1)); }
                        }
                    }
                case '[':
                    {
                        List<xJsonData> Items = new List<xJsonData>();
                        Index++;
                        if (Expect(Text, ref Index) == ']') { Index++; return Items; }
                        while (true)
                        {
                            // After a comma a value must follow; for [1,] ParseValue reaches ']'
                            // and ParseNumber throws because no number character is there.
                            Items.Add(ParseValue(Text, ref Index));
                            c = Expect(Text, ref Index);
                            Index++;
                            if (c == ']') { return Items; }
                            if (c != ',') { throw new FormatException("JSON: ',' expected at " + (Index - 1)); }
                        }
                    }
                case '"':
                    return ParseString(Text, ref Index);
                default:
                    {
                        // Literals are matched by prefix only: CompareOrdinal compares whatever
                        // shorter tail remains, so "tru" at the end matches nothing and
                        // ParseNumber throws. Text right after a literal is left to the caller's
                        // separator or end check.
                        if (String.CompareOrdinal(Text, Index, "true", 0, 4) == 0) { Index += 4; return true; }
                        if (String.CompareOrdinal(Text, Index, "false", 0, 5) == 0) { Index += 5; return false; }
                        if (String.CompareOrdinal(Text, Index, "null", 0, 4) == 0) { Index += 4; return null; }
                        return ParseNumber(Text, ref Index);
                    }
            }
        }

        private static string ParseString(string Text, ref int Index)
        {
            StringBuilder Builder = new StringBuilder();
            // Called with Index on the opening quote; returns with Index just past the closing
            // quote. Unescaped characters are copied as they stand.
            Index++;
            while (true)
            {
                if (Index >= Text.Length) { throw new FormatException("JSON: unterminated string"); }
                char c = Text[Index++];
                if (c == '"') { return Builder.ToString(); }
                if (c != '\\') { Builder.Append(c); continue; }
                if (Index >= Text.Length) { throw new FormatException("JSON: unterminated string"); }
                c = Text[Index++];
                switch (c)
                {
                    case 'b': Builder.Append('\b'); break;
                    case 'f': Builder.Append('\f'); break;
                    case 'n': Builder.Append('\n'); break;
                    case 'r': Builder.Append('\r'); break;
                    case 't': Builder.Append('\t'); break;
                    case 'u':
                        Builder.Append((char)Int32.Parse(Text.Substring(Index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        Index += 4;
                        break;
                    // Any other escaped character stands for itself, which covers \", \\ and \/.
                    default: Builder.Append(c); break;
                }
            }
        }

        private static xJsonData ParseNumber(string Text, ref int Index)
        {
            int Start = Index;
            bool IsInteger = true;
            // Gathers a run of number characters without checking their order and lets the parsers
            // judge it: "1-2" stays integer, fails Int64.TryParse, and Double.Parse then throws
            // FormatException.
            while (Index < Text.Length && "+-0123456789.eE".IndexOf(Text[Index]) >= 0)
            {
                if (".eE".IndexOf(Text[Index]) >= 0) { IsInteger = false; }
                Index++;
            }
            // No number character at all means no value starts here, e.g. a '}' where a value was
            // due.
            if (Start == Index) { throw new FormatException("JSON: unexpected character at " + Index); }
            string Number = Text.Substring(Start, Index - Start);
            // Integers that fit take Int32, e.g. 42; 3000000000 stays Int64; 99999999999999999999
            // fails TryParse and returns as Double 1E+20. Any '.', 'e' or 'E' goes straight to
            // Double, so 1e3 gives 1000.0.
            if (IsInteger)
            {
                long Long;
                if (Int64.TryParse(Number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out Long))
                {
                    if (Long >= Int32.MinValue && Long <= Int32.MaxValue) { return (int)Long; }
                    return Long;
                }
            }
            return Double.Parse(Number, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        #endregion

        #region ENCODE

        /// <summary>
        /// Compact JSON ({"a":"b","c":1}). An xObject or component value is written as an object of
        /// its public instance fields. Every caller passes false for the flag, and the output is
        /// compact either way.
        /// </summary>
        public static string Encode(xJsonData Data, bool Flag = false)
        {
            StringBuilder Builder = new StringBuilder();
            EncodeValue(Builder, Data);
            return Builder.ToString();
        }

        private static void EncodeValue(StringBuilder Builder, object Value)
        {
            // Nested values are xJsonData too, so each recursion level unwraps before the type
            // tests.
            if (Value is xJsonData) { Value = ((xJsonData)Value).Value; }

            // The test order matters: string comes before IEnumerable so it isn't written as an
            // array of characters, char before the primitive case so it is quoted, float and
            // double before it so they get the round-trip "R" format, and IDictionary before
            // IEnumerable because dictionaries are enumerable too.
            if (Value == null) { Builder.Append("null"); }
            else if (Value is string || Value is char || Value is Enum || Value is DateTime) { EncodeString(Builder, Value.ToString()); }
            else if (Value is bool) { Builder.Append((bool)Value ? "true" : "false"); }
            else if (Value is float) { Builder.Append(((float)Value).ToString("R", CultureInfo.InvariantCulture)); }
            else if (Value is double) { Builder.Append(((double)Value).ToString("R", CultureInfo.InvariantCulture)); }
            else if (Value.GetType().IsPrimitive || Value is decimal) { Builder.Append(Convert.ToString(Value, CultureInfo.InvariantCulture)); }
            else if (Value is IDictionary)
            {
                Builder.Append('{');
                bool First = true;
                foreach (DictionaryEntry Entry in (IDictionary)Value)
                {
                    if (!First) { Builder.Append(','); }
                    First = false;
                    // Keys are written with ToString, so an int key 5 becomes "5".
                    EncodeString(Builder, Entry.Key.ToString());
                    Builder.Append(':');
                    EncodeValue(Builder, Entry.Value);
                }
                Builder.Append('}');
            }
            else if (Value is IEnumerable)
            {
                Builder.Append('[');
                bool First = true;
                foreach (object Item in (IEnumerable)Value)
                {
                    if (!First) { Builder.Append(','); }
                    First = false;
                    EncodeValue(Builder, Item);
                }
                Builder.Append(']');
            }
            else
            {
                // xObject, component or any other class: its public instance fields.
                Builder.Append('{');
                bool First = true;
                // Only public instance fields are written, in the order reflection returns them;
                // properties and non-public fields are left out.
                foreach (System.Reflection.FieldInfo Field in Value.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                {
                    if (!First) { Builder.Append(','); }
                    First = false;
                    EncodeString(Builder, Field.Name);
                    Builder.Append(':');
                    EncodeValue(Builder, Field.GetValue(Value));
                }
                Builder.Append('}');
            }
        }

        private static void EncodeString(StringBuilder Builder, string Text)
        {
            Builder.Append('"');
            foreach (char c in Text)
            {
                switch (c)
                {
                    case '"': Builder.Append("\\\""); break;
                    case '\\': Builder.Append("\\\\"); break;
                    case '\b': Builder.Append("\\b"); break;
                    case '\f': Builder.Append("\\f"); break;
                    case '\n': Builder.Append("\\n"); break;
                    case '\r': Builder.Append("\\r"); break;
                    case '\t': Builder.Append("\\t"); break;
                    default:
                        if (c < ' ') { Builder.Append("\\u").Append(((int)c).ToString("x4")); }
                        else { Builder.Append(c); }
                        break;
                }
            }
            Builder.Append('"');
        }

        #endregion
    }
}
