/*
 * Covers the core utilities, mostly without stepping the engine: reflection helpers on xObject and
 * xMonoBehaviour, xSyncObject, xDynamicObject, loose conversions, enum helpers and validators, the
 * xSafeDictionary, xTable and xIndexDictionary containers, string tables and key-pair lists.
 * CoreProbe, CoreBehaviour and CoreDynamic are small fixtures whose fields, properties, constants
 * and method give the name-based calls something to find. The two enums give one gap-free value
 * set and one with a gap for the validators.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    /// <summary>
    /// Holds one member of each kind the reflection helpers handle: plain fields, masked xXor
    /// fields, a property with a public setter, a property with a private setter, integer constants
    /// and an instance method.
    /// </summary>
    public class CoreProbe : xObject
    {
        public const int LEVEL_LOW = 1;
        public const int LEVEL_HIGH = 2;
        public int Count;
        public string Name;
        public xXorInt Hp;
        public xXorLong Gold;
        public xXorFloat Speed;
        public float Rate { get; set; }
        /// <summary>
        /// The setter is private, yet SetValue("level", "3") still assigns it in the first test.
        /// </summary>
        public int Level { get; private set; }
        public int Add(int a, int b) { return a + b; }
    }

    public class CoreBehaviour : xMonoBehaviour
    {
        public float Speed;
    }

    public class CoreDynamic : xDynamicObject
    {
        public int A = 1;
        public int B = 2;
    }

    public enum CoreContiguous { Zero, One, Two }
    /// <summary>
    /// The jump from 1 to 5 leaves 2 to 4 undefined, so index 2 maps to F and the value 3 is
    /// invalid.
    /// </summary>
    public enum CoreJumbled { A = 0, B = 1, F = 5 }

    public class CoreTests
    {
        [Fact]
        public void ReflectionHelpers_GetSetByName_Constants_Invoke()
        {
            EngineHost.Reset();
            var p = new CoreProbe();
            // Names match case-insensitively; text is converted to the field's type.
            Assert.True(p.SetValue("count", "12") is true);
            Assert.Equal(12, p.Count);
            p["Name"] = "abc";
            Assert.Equal("abc", p["name"]);
            // An unknown name makes SetValue return false and GetValue return null; neither
            // throws.
            Assert.False(xObject.SetValue(p, "Missing", 1));
            Assert.Null(xObject.GetValue(p, "Missing"));
            // Masked fields are filled through their constructors, as table and XML import do.
            Assert.True(xObject.SetValue(p, "Hp", "42"));
            Assert.True(xObject.SetValue(p, "Gold", 7));
            Assert.True(xObject.SetValue(p, "Speed", "1.5"));
            Assert.Equal(42, p.Hp.Value);
            Assert.Equal(7L, p.Gold.Value);
            Assert.Equal(1.5f, p.Speed.Value);
            // Property setters are reached through set_Name.
            Assert.True(xObject.SetValue(p, "Rate", "2.5"));
            Assert.Equal(2.5f, p.Rate);
            Assert.True(xObject.SetValue(p, "level", "3"));
            Assert.Equal(3, p.Level);
            // Mapping into text dictionaries copies every field, a null one as null text.
            var text = new Dictionary<string, string>();
            var masked = new Dictionary<string, xXorString>();
            // Mapping copies every field, including ones left at their defaults. Name is null, so
            // it arrives as null text, and Hp arrives as a masked string whose Value is null.
            xObject.Mapping(new CoreProbe { Count = 3 }, text);
            xObject.Mapping(new CoreProbe { Count = 3 }, masked);
            Assert.Equal("3", text["Count"]);
            Assert.Null(text["Name"]);
            Assert.Equal("3", (string)masked["Count"]);
            Assert.Null(masked["Hp"].Value);

            // ConstName looks a constant up by value, so 2 gives LEVEL_HIGH and an unused 9 gives
            // null. ConstValue matches the name case-insensitively.
            Assert.Equal("LEVEL_HIGH", xObject.ConstName<CoreProbe>(2));
            Assert.Null(xObject.ConstName<CoreProbe>(9));
            Assert.Equal(1, xObject.ConstValue<CoreProbe>("level_low"));
            // With true, the keys come back as LEVEL_HIGH then LEVEL_LOW, which is alphabetical
            // and the reverse of declaration order.
            Assert.Equal(new List<string> { "LEVEL_HIGH", "LEVEL_LOW" }, new List<string>(xObject.GetConstants(typeof(CoreProbe), true).Keys));

            Assert.Equal(5, xObject.Invoke(p, "Add", 2, 3));
            // A bad argument list surfaces as a plain Exception; Assert.Throws requires that exact
            // type.
            Assert.Throws<Exception>(() => xObject.Invoke(p, "Add", "x"));

            // xMonoBehaviour's indexer does the same on a component.
            var c = new GameObject("probe").AddComponent<CoreBehaviour>();
            c["speed"] = "2.5";
            Assert.Equal(2.5f, c.Speed);
        }

        [Fact]
        public void SyncObject_SwapsFromNull()
        {
            var name = new xSyncObject<string>(null);
            // The first swap succeeds because the value is null. The second fails because the
            // value is now "first". UnequalChange then succeeds because "first" differs from null,
            // leaving "third".
            Assert.True(name.EqualChange(null, "first"));
            Assert.False(name.EqualChange(null, "second"));
            Assert.True(name.UnequalChange(null, "third"));
            Assert.Equal("third", name.Value);
        }

        [Fact]
        public void DynamicObject_KeysValuesIndexer()
        {
            var d = new CoreDynamic();
            // Keys follow field declaration order. The indexer matches names case-insensitively
            // and returns null for an unknown one.
            Assert.Equal(new[] { "A", "B" }, d.Keys);
            d["b"] = 5;
            Assert.Equal(5, d["B"]);
            Assert.Equal(new object[] { 1, 5 }, d.Values);
            Assert.Null(d["none"]);
        }

        [Fact]
        public void LooseConversions()
        {
            Assert.Equal(12, xConvert.ToInt32("12"));
            // Text that doesn't parse gives the supplied fallback, here 7.
            Assert.Equal(7, xConvert.ToInt32("x", 7));
            Assert.Equal(5, xConvert.ChangeType("5", typeof(int)));
            Assert.Equal(true, xConvert.ChangeType("1", typeof(bool)));
            // Text converts to an enum by its numeric value, so "5" becomes F.
            Assert.Equal(CoreJumbled.F, xConvert.ChangeType("5", typeof(CoreJumbled)));
            Assert.Equal(42, ((xXorInt)xConvert.ChangeType("42", typeof(xXorInt))).Value);
            Assert.Equal((sbyte)-5, xConvert.ToSByte(new xXorString("-5")));
            Assert.Equal((byte)200, xConvert.ToByte(new xXorString("200")));
            Assert.True(xConvert.EqualValue(5, "5"));
            // Two nulls are not treated as equal values.
            Assert.False(xConvert.EqualValue(null, null));
            // The first argument is the high 32 bits and the second the low 32 bits read as
            // unsigned: 1 × 4294967296 + 4294967295 = 8589934591.
            Assert.Equal(8589934591L, xConvert.ToInt64(1, -1));

            // The text is parsed into the type of the sample value. An object of an unsupported
            // type yields null.
            Assert.Equal(42, xType.StringToObject(0, "42"));
            Assert.Equal(1.5, xType.StringToObject(0.0, "1.5"));
            Assert.Null(xType.StringToObject(new object(), "1"));

            // Strings are wrapped in single quotes, and a null leaves an empty slot between
            // commas. Integers are written bare.
            Assert.Equal("'a',,'b'", xSerialize<string>.ToString(new[] { "a", null, "b" }));
            Assert.Equal("1,2", xSerialize<int>.ToString(new[] { 1, 2 }));

            // GetValue and GetIndex work by position among the three members, while ToString and
            // IsValidValue work by numeric value.
            Assert.Equal(3, xEnum<CoreJumbled>.GetSize());
            Assert.Equal(CoreJumbled.F, xEnum<CoreJumbled>.GetValue(2));
            Assert.Equal(CoreJumbled.B, xEnum<CoreJumbled>.GetValue("B"));
            Assert.Equal(2, xEnum<CoreJumbled>.GetIndex(CoreJumbled.F));
            Assert.Equal("F", xEnum<CoreJumbled>.ToString(5));
            Assert.False(xEnum<CoreJumbled>.IsValidValue(3));

            // Values 0 to 2 without gaps give the contiguous validator, and the gap in CoreJumbled
            // gives the jumbled one. A non-enum type throws ArgumentException.
            var contiguous = xEnumValidator.Create(typeof(CoreContiguous));
            var jumbled = xEnumValidator.Create(typeof(CoreJumbled));
            Assert.IsType<xContiguousEnumValidator>(contiguous);
            Assert.IsType<xJumbledEnumValidator>(jumbled);
            Assert.True(contiguous.IsValid(2));
            Assert.False(contiguous.IsValid(3));
            Assert.True(jumbled.IsValid(5));
            Assert.False(jumbled.IsValid(3));
            Assert.Throws<ArgumentException>(() => xEnumValidator.Create(typeof(int)));
        }

        [Fact]
        public void SafeDictionary_OrderDefaultsRemovalWhileEnumerating()
        {
            var d = new xSafeDictionary<string, CoreProbe>();
            // A missing key reads as null instead of throwing.
            Assert.Null(d["missing"]);
            d["c"] = new CoreProbe { Count = 3 };
            d["a"] = new CoreProbe { Count = 1 };
            d["b"] = new CoreProbe { Count = 2 };
            d["a"] = new CoreProbe { Count = 10 };
            // Keys keep insertion order, and overwriting "a" leaves it in its original place.
            Assert.Equal(new[] { "c", "a", "b" }, d.Keys);
            Assert.Equal(10, d["a"].Count);

            // Removing while enumerating Values, as xSession.CheckAlive does.
            var seen = new List<int>();
            foreach (var v in d.Values)
            {
                seen.Add(v.Count);
                d.Remove("c");
            }
            // Enumeration carries on past the removal of "c" without throwing and still yields all
            // three values.
            Assert.Equal(new[] { 3, 10, 2 }, seen);
            Assert.False(d.ContainsKey("c"));
            Assert.False(d.Remove("zz"));
            d["d"] = new CoreProbe();
            // A key added after the removal goes to the end.
            Assert.Equal(new[] { "a", "b", "d" }, d.Keys);
            d.Clear();
            Assert.Equal(0, d.Count);
            Assert.Empty(d.Values);

            // Concurrent writers lose nothing.
            var n = new xSafeDictionary<int, int>();
            // Writes from many threads at once must all land: 2000 distinct keys give a count of
            // 2000.
            Parallel.For(0, 2000, i => n[i] = i);
            Assert.Equal(2000, n.Count);
            Assert.Equal(2000, n.Keys.Length);
        }

        [Fact]
        public void KeyedTables_Table_IndexDictionary_StringTables()
        {
            var t = new xTable<string, string, int>();
            t["r1", "c1"] = 1;
            t["r1", "c2"] = 2;
            t["r2", "c1"] = 1;
            // Add leaves an existing cell untouched, so r1/c1 keeps 1.
            t.Add("r1", "c1", 9); // a duplicate is skipped
            Assert.Equal(1, t["r1", "c1"]);
            // A missing cell reads as the value type's default, 0, and a missing row as null.
            Assert.Equal(0, t["r9", "c1"]);
            Assert.Null(t["r9"]);
            Assert.Equal(2, t.GetColumnCount("r1"));
            // GetKey returns the first row whose c1 is 1 and c2 is 2. GetKeys lists every matching
            // row in insertion order.
            Assert.Equal("r1", t.GetKey(new[] { "c1", "c2" }, new[] { 1, 2 }, null));
            Assert.Equal(new List<string> { "r1", "r2" }, t.GetKeys("c1", 1));
            t.Remove("r1", "c2");
            Assert.False(t.ContainsKey("r1", "c2"));
            t.Remove("r2");
            // Count counts rows: removing r1's c2 cell and then row r2 leaves only r1.
            Assert.Equal(1, t.Count);

            var x = new xIndexDictionary<int, CoreProbe>();
            x[30] = new CoreProbe { Count = 3, Name = "c" };
            x[10] = new CoreProbe { Count = 1, Name = "a" };
            x[20] = new CoreProbe { Count = 2, Name = "b" };
            // Positions follow sorted key order, 10, 20, 30, not insertion order. A missing key
            // gives -1, and a position past the end gives key 0.
            Assert.Equal(1, x.GetIndex(20));
            Assert.Equal(-1, x.GetIndex(99));
            Assert.Equal(30, x.GetKey(2));
            Assert.Equal(0, x.GetKey(5));
            Assert.Equal("a", x.GetValueByIndex(0).Name);
            x.SetValueByIndex(0, new CoreProbe { Count = 1, Name = "z" });
            Assert.Equal("z", x[10].Name);
            // Find compares fields by name against values given as text or as objects. Empty
            // criteria match all three rows, and no match gives null.
            Assert.Equal("b", x.Find("Count", "2").Name);
            Assert.Equal("z", Assert.Single(x.Finds(new[] { "count" }, new object[] { 1 })).Name);
            Assert.Equal(3, x.Finds(new string[0], new object[0]).Count);
            Assert.Null(x.Find(new[] { "Count", "Name" }, new object[] { 1, "q" }));

            var s = new xSafeStringTable();
            s["k"] = "v";
            Assert.Equal("v", s["k"]);
            Assert.Null(s["none"]);
            var r = new xRemoteStringTable();
            r[1L, "ko"] = "text";
            Assert.Equal("text", r[1L, "ko"].Value);
            var xs = new xXorStringTable { ["a"] = "b" };
            Assert.Equal("b", (string)xs["a"]);
        }

        [Fact]
        public void Table_SearchesPastNullCells()
        {
            // A null cell in r1 must not stop the search, so each lookup below reaches r2.
            var t = new xTable<string, string, string>();
            t["r1", "c1"] = null;
            t["r2", "c1"] = "x";
            Assert.Equal("r2", t.GetKey("c1", "x", "none"));
            Assert.Equal("r2", t.GetKey(new[] { "c1" }, new[] { "x" }, "none"));
            Assert.Equal(new List<string> { "r2" }, t.GetKeys(new[] { "c1" }, new[] { "x" }));
            Assert.Equal(new List<string> { "r2" }, t.GetKeys("c1", "x"));
        }

        [Fact]
        public void Table_EnumeratesWhileRowsAreWritten()
        {
            var t = new xTable<int, string, int>();
            t[1, "c"] = 1;
            t[2, "c"] = 2;
            var seen = new List<int>();
            // Rows written during the loop don't throw or get visited. Only rows 1 and 2 are seen,
            // yet both new rows exist afterwards.
            foreach (var row in t)
            {
                seen.Add(row.Key);
                t[row.Key + 10, "c"] = 0;
            }
            Assert.Equal(new[] { 1, 2 }, seen);
            Assert.Equal(4, t.Count);
        }

        [Fact]
        public void KeyPairLists()
        {
            var l = new xStringKeyPairList();
            l["a"] = "1";
            l.SetValue("b", "2", true);
            // With false, a missing key is not added, so "c" never appears and reads back as an
            // empty string.
            l.SetValue("c", "3", false);
            // The list is z, a, b at this point: the case-insensitive match updated "a" where it
            // stood, and "z" went in at the front.
            l.InsertValue(0, "A", "9");   // case-insensitive: updates "a" in place
            l.InsertValue(0, "z", "0");
            l.InsertValue(1, "", "x");    // ignored
            Assert.Equal(new[] { "z", "a", "b" }, l.Items.ConvertAll(i => i.Key));
            Assert.Equal("9", l["a"]);
            Assert.Equal("", l["c"]);
            Assert.True(l.ContainKey("b"));
            l.Remove("a");
            Assert.False(l.ContainKey("a"));

            var xl = new xXorStringKeyPairList();
            xl["k"] = "secret";
            xl.InsertValue(0, "K", "s2");
            Assert.Equal("s2", xl["k"]);
            // The masked list stores the value encoded, so the raw field differs from the plain
            // text.
            Assert.NotEqual("s2", xl.Items[0].Value._Value1);

            var cl = new xStringCheckKeyPairList();
            cl.SetValue(false, "a", "1", true);
            cl["b"] = "2";
            // Updating an existing key changes its value but keeps the Check flag it was added
            // with. The indexer adds b with Check true.
            cl.SetValue(true, "a", "3", true);  // value changes, flag stays
            Assert.False(cl.Items[0].Check);
            Assert.True(cl.Items[1].Check);
            Assert.Equal("3", cl["a"]);
        }
    }
}
