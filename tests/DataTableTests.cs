/*
 * Checks the typed data table built from row classes whose xData fields become columns. Fields
 * marked as primary key form the row key, ID then Slot, joined with a dot as in "7.sword". The
 * Owner field forms a named index. The tests insert, look up and delete rows, write a table to one
 * xBitStream as values and then as key-value pairs, and read both back into fresh tables.
 * AssertSameRows then compares every column of every row.
 */
using System;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class ItemRow : xDataRow
    {
        [xDataPrimaryKey] public xDataInt ID = 0;
        [xDataPrimaryKey] public xDataString Slot = "";
        [xDataIndexKey("Owner")] public xDataLong Owner = 0L;
        public xDataBool Equipped = false;
        public xDataFloat Weight = 0f;
        public xDataDecimal Price = 0m;
        public xDataDateTime Got = DateTime.MinValue;
        /// <summary>
        /// These defaults sit at or near each type's limits so that streaming must carry full
        /// ranges and signs.
        /// </summary>
        public xDataSByte Tier = (sbyte)-5;
        public xDataShort Slots = (short)-30000;
        public xDataUShort Uses = (ushort)60000;
        public xDataUInt Seed = 4000000000u;
        public xDataULong Serial = ulong.MaxValue;
        public xDataDouble Odds = Math.PI;
    }

    public class BoxRow : xDataRow
    {
        [xDataPrimaryKey] public xDataInt Box = 7;
        public xDataString Note = "";
        public xDataInt Grade = 0;
    }

    public class DataTableTests
    {
        static void Fill(ItemRow Row, long Owner, bool Equipped, float Weight, decimal Price, DateTime Got)
        {
            Row.Owner = Owner; Row.Equipped = Equipped; Row.Weight = Weight; Row.Price = Price; Row.Got = Got;
        }

        static void AssertSameRows(xDataTable<ItemRow> Expected, xDataTable<ItemRow> Actual)
        {
            Assert.Equal(Expected.Count, Actual.Count);
            foreach (string Key in Expected.Rows.Keys)
                foreach (xDataColumn Column in Expected.Columns.Values)
                    Assert.Equal(Expected[Key][Column.Name].Value, Actual[Key][Column.Name].Value);
        }

        [Fact]
        public void TypedTableInsertsLooksUpDeletesAndStreams()
        {
            xDataTable<ItemRow> Items = new xDataTable<ItemRow>();
            Assert.Equal(new[] { "ID", "Slot" }, Items.PrimaryKey.Keys);
            Assert.Equal(new[] { "Owner" }, Items.IndexKeys["Owner"].Keys);
            Assert.Null(Items.Columns["State"]);

            DateTime Got = new DateTime(2024, 5, 1, 8, 30, 0);
            Fill(Items.InsertRow("7.sword"), 42L, true, 1.5f, 12.34m, Got);
            Fill(Items.InsertRow("8.shield"), 43L, false, 3.25f, 0.5m, Got.AddDays(1));
            Assert.Equal(2, Items.Count);
            ItemRow Sword = Items[xDataTable<ItemRow>.IndexKeyToString(7, "sword")];
            Assert.Equal(7, (int)Sword.ID);
            Assert.Equal("sword", (string)Sword.Slot);
            Assert.Equal(42L, (long)Sword.Owner);
            Assert.Equal(xDataRow.eState.Insert, Sword.State);

            Items.DeleteRow("8.shield");
            // A deleted row is only marked Delete; it can still be looked up by its key.
            Assert.Equal(xDataRow.eState.Delete, Items["8.shield"].State);

            xBitStream Stream = new xBitStream();
            Items.WriteStream(Stream);
            Items.WriteStreamKeyValues(Stream);
            // Reset rewinds the stream for reading. The two reads must follow the order of the two
            // writes because both sections share one stream.
            Stream.Reset();
            xDataTable<ItemRow> Values = new xDataTable<ItemRow>(Items);
            Values.ReadStream(Stream);
            xDataTable<ItemRow> KeyValues = new xDataTable<ItemRow>();
            KeyValues.ReadStreamKeyValues(Stream);

            AssertSameRows(Items, Values);
            AssertSameRows(Items, KeyValues);
        }

        [Fact]
        public void KeyColumnsStartAtTheirDefault()
        {
            var boxes = new xDataTable<BoxRow>();
            // Without a key, InsertRow uses the key column's default of 7, giving RowKey "7".
            // CreateRow starts from the same default.
            Assert.Equal(7, (int)boxes.InsertRow().Box);
            Assert.Equal("7", boxes.RowKey);
            Assert.Equal(7, (int)((BoxRow)boxes.CreateRow()).Box);
        }

        [Fact]
        public void KeyValuesKeepValuesWithEqualsAndSkipUnknownNames()
        {
            var boxes = new xDataTable<BoxRow>();
            BoxRow row = boxes.InsertRow("3");
            row.Note = "a=b==";
            row.Grade = 9;
            var stream = new xBitStream();
            // Only the named columns are written, and the unknown name Bogus is skipped. A Note
            // containing several '=' characters must come back intact.
            boxes.WriteStreamKeyValues(stream, "Note", "Bogus", "Grade");
            stream.Reset();
            var copy = new xDataTable<BoxRow>();
            copy.ReadStreamKeyValues(stream);
            Assert.Equal("a=b==", (string)copy["3"].Note);
            Assert.Equal(9, (int)copy["3"].Grade);
        }
    }
}
