/*
 * Tests the table system: tables filled from XML or cells, loaded by the table manager from
 * resources or a bundle file, and queried by row key and column. Prefab registers an inactive
 * xUnityTable where the manager can find it, and Manager returns an inactive manager so its list
 * can be set before it wakes. The object tables bind row types through attributes, then find rows
 * by column and validate range and link rules, logging each failure. The remaining tests cover
 * code messages drawn from a loaded code table and a remote table cached per account.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Velvero;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    public class TableItemRow
    {
        public int ID;
        public string Name;
        /// <summary>
        /// Validate rejects a Level outside 1 to 10.
        /// </summary>
        [xRange(1, 10)] public int Level;
        /// <summary>
        /// Validate requires every SkillID to match an ID row of the SkillTable passed to it.
        /// </summary>
        [xTableLink(typeof(SkillTable), "ID")] public int SkillID;
    }

    public class SkillRow
    {
        public int ID;
    }

    public class ShopRow : xObject
    {
        public int ID;
        public string Name;
    }

    /// <summary>
    /// The attribute ties each table class to the row type it builds and reads.
    /// </summary>
    [xUnityObjectTableRow(typeof(TableItemRow))] public class ItemTable : xUnityObjectTable { }
    [xUnityObjectTableRow(typeof(SkillRow))] public class SkillTable : xUnityObjectTable { }
    [xUnityObjectTableRow(typeof(ShopRow))] public class ShopTable : xRemoteObjectTable { }

    public class TableTests
    {
        // A GameObject holding an xUnityTable with its XML, as a table prefab holds it: filled while
        // inactive, then registered (an asset never wakes) and active again, so its copies wake.
        static xUnityTable Prefab(string resource, string tableName, string xml, string bundle = null)
        {
            var go = new GameObject(resource);
            go.SetActive(false);
            var table = go.AddComponent<xUnityTable>();
            table.TableName = tableName;
            table.XmlString = xml;
            // Without a bundle, the table is registered as a resource under "Tables/"; with one,
            // as an asset of that bundle path.
            if (bundle == null) EngineHost.RegisterResource("Tables/" + resource, go);
            else EngineHost.RegisterBundleAsset(bundle, resource, table);
            go.SetActive(true);
            return table;
        }

        static xUnityTableManager Manager()
        {
            var go = new GameObject("TableManager");
            go.SetActive(false);
            var manager = go.AddComponent<xUnityTableManager>();
            // Left inactive so callers can set LoadType and TableNames before Awake runs.
            return manager;
        }

        static List<xXorTableKeyValue> Cells(params (int Row, string Column, string Value)[] cells)
        {
            return cells.Select(c => new xXorTableKeyValue { Row = c.Row, Column = c.Column, Value = c.Value }).ToList();
        }

        [Fact]
        public void ManagerLoadsCheckedTablesFromResources()
        {
            EngineHost.Reset();
            Prefab("Items", "Item", "<Items><Item><ID>1</ID><Name>Sword</Name></Item><Item><ID>2</ID><Name>Shield</Name></Item></Items>");
            Prefab("Skills", "Skill", "<Skills><Skill><ID>1</ID></Skill></Skills>");
            var manager = Manager();
            manager.TableNames.Add(new xStringCheckKeyPair(true, "Items", "items.unity3d"));
            // The false flag leaves Skills unloaded, even though its resource exists.
            manager.TableNames.Add(new xStringCheckKeyPair(false, "Skills", "skills.unity3d"));
            // Checked but never registered, so loading it logs an error naming its path.
            manager.TableNames.Add(new xStringCheckKeyPair(true, "Missing", "missing.unity3d"));
            manager.gameObject.SetActive(true);

            // The manager is woken above, which is what lets this test reach it through I.
            manager.StartCoroutine(xUnityTableManager.I.Load());
            Assert.True(EngineHost.RunUntil(() => !manager.IsLoading));

            Assert.Equal("Sword", manager["Items", 1, "Name"]);
            Assert.Equal("Shield", manager["Items", 2, "Name"]);
            // Each loaded table is placed under the manager's transform.
            Assert.Same(manager.transform, manager.GetTable("Items").transform.parent);
            Assert.Null(manager.GetTable("Skills"));
            Assert.Null(manager.GetTable("Missing"));
            Assert.Contains(EngineHost.LogsOf(LogType.Error), l => l.Contains("Tables/Missing"));
        }

        [Fact]
        public void ManagerLoadsATableFromItsBundleFile()
        {
            EngineHost.Reset();
            string file = xUnityTableManager.DataRootDir() + "/Tables/items.unity3d";
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The file only has to exist on disk; the table itself comes from the asset registered
            // under that path.
            File.WriteAllBytes(file, new byte[1]);
            Prefab("Items", "Item", "<Items><Item><ID>1</ID><Name>Sword</Name></Item></Items>", file);
            var manager = Manager();
            // LoadType 1 takes the bundle path, so this test goes through the file and not through
            // resources.
            manager.LoadType = 1;
            manager.TableNames.Add(new xStringCheckKeyPair(true, "Items", "items.unity3d"));
            manager.gameObject.SetActive(true);

            manager.StartCoroutine(manager.Load());
            Assert.True(EngineHost.RunUntil(() => !manager.IsLoading));
            Assert.Equal("Sword", manager["Items", 1, "Name"]);
        }

        [Fact]
        public void ObjectTableImportsFindsAndValidates()
        {
            EngineHost.Reset();
            var skills = new GameObject("Skills").AddComponent<SkillTable>();
            skills.Import(Cells((1, "ID", "1")));

            // xUnityTable imports its KeyValue cells into its MappingTable in Awake.
            var go = new GameObject("Items");
            go.SetActive(false);
            var items = go.AddComponent<ItemTable>();
            var table = go.AddComponent<xUnityTable>();
            table.DataType = 1;
            table.MappingTable = items;
            table.XmlNodes = Cells((1, "ID", "1"), (1, "Name", "Sword"), (1, "Level", "5"), (1, "SkillID", "1"),
                                   (2, "ID", "2"), (2, "Name", "Shield"), (2, "Level", "5"), (2, "SkillID", "1"));
            go.SetActive(true);

            Assert.Equal("Shield", items.Find<TableItemRow>("Name", "Shield").Name);
            // Both rows have Level 5.
            Assert.Equal(2, items.Finds<TableItemRow>("Level", 5).Count);
            // Every SkillID is 1, and the skill table has that ID.
            Assert.True(items.Validate(new List<xUnityObjectTable> { skills }));

            // Row 3 breaks both rules: Level 11 is above 10 and skill 9 does not exist.
            items.Import(Cells((3, "ID", "3"), (3, "Level", "11"), (3, "SkillID", "9")));
            Assert.False(items.Validate(new List<xUnityObjectTable> { skills }));
            Assert.Contains(EngineHost.Logs, l => l.Contains("TABLE RANGE ERROR") && l.Contains("TableItemRow.Level"));
            Assert.Contains(EngineHost.Logs, l => l.Contains("TABLE LINK ERROR") && l.Contains("SkillTable.ID"));
        }

        [Fact]
        public void ResultCodeMessagesComeFromTheCodeTable()
        {
            EngineHost.Reset();
            Prefab("Codes", "Code", "<Codes><Code><ID>14</ID><Result>14</Result><Message>Timed out</Message></Code></Codes>");
            Manager().gameObject.SetActive(true);
            var codes = Spawn<xResultCode>("ResultCode", c =>
            {
                c.CodeTableName = "Codes";
                c.ResultCodeName = "Result";
                c.MessageName = "Message";
            });

            // The code table loads through the manager over frames, so the test waits until it is
            // set.
            Assert.True(EngineHost.RunUntil(() => codes.CodeTable != null));
            // The message reads as the code's constant name, then the code, then the table's
            // Message column.
            Assert.Equal("ERROR_TIMEOUT(14) Timed out", codes.GetMessage(14));
            // A code with no table row and no known constant falls back to this form.
            Assert.Equal("ERROR_UNKNOWN(MessageID=99)", codes.GetMessage(99));
        }

        [Fact]
        public void RemoteObjectTableCachesRowsPerAccount()
        {
            EngineHost.Reset();
            var shop = new GameObject("Shop").AddComponent<ShopTable>();
            shop.LoadCache("1001");
            var row = (ShopRow)shop.Allocate();
            row.ID = 7;
            row.Name = "Gem";
            shop[7] = row;
            EngineHost.Step();
            // After a frame the table is no longer marked as updated.
            Assert.False(shop.Updated);

            shop.Clear();
            // The cache for account 1001 holds row 7, and Clear did not remove it.
            Assert.True(shop.LoadCache("1001"));
            Assert.Equal("Gem", ((ShopRow)shop[7]).Name);

            shop.Clear();
            shop.LoadCache("1002");
            // Another account starts with an empty table.
            Assert.Equal(0, shop.Count);
        }
    }
}
