/*
 * Exercises the engine-facing wrappers against the EngineHost harness: encrypted per-account local
 * storage, the PlayerPrefs component, scene loading, converter, clipboard, editor-or-build test
 * values, reflective value copying, the memory manager, network object tables and the policy
 * socket probe. Every test except the socket probe starts with EngineHost.Reset, so each begins
 * from a fresh harness state. EngineHost.Step then advances frames so that component updates run
 * before the assertions. Gauge and HeroObject are small fixtures that give the copier and the
 * network serializer concrete members to work on.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    /// <summary>
    /// Fixture for the copier: Speed is a field and Label a property, so a single copy run covers
    /// both member kinds.
    /// </summary>
    public class Gauge : MonoBehaviour
    {
        public float Speed;
        public string Label { get; set; }
    }

    /// <summary>
    /// The extra public Weapon field shows that ToHashTable serializes members of a derived class
    /// along with Type and Name, and that the table constructor restores them.
    /// </summary>
    public class HeroObject : xUnityNetworkObject
    {
        public string Weapon = "sword";
        public HeroObject(int Type, string Name) : base(Type, Name) { }
        public HeroObject(xStringTable Table) : base(Table) { }
    }

    public class WrapperTests
    {
        #region Local data
        [Fact]
        public void LocalDataKeepsEachTypeEncryptedPerAccount()
        {
            EngineHost.Reset();
            var when = new DateTime(2020, 1, 2, 3, 4, 5);
            Assert.True(xLocalData.SetString("A", "name", "Hero"));
            xLocalData.SetBoolean("A", "flag", true);
            xLocalData.SetInt("A", "int", -7);
            xLocalData.SetLong("A", "long", 1L << 40);
            xLocalData.SetFloat("A", "float", 1.5f);
            xLocalData.SetDouble("A", "double", 2.25);
            xLocalData.SetDateTime("A", "when", when);
            xLocalData.SetVector2("A", "v2", new Vector2(1.5f, -2f));
            xLocalData.SetVector3("A", "v3", new Vector3(1f, 2f, 3f));
            xLocalData.SetVector4("A", "v4", new Vector4(1f, 2f, 3f, 4f));
            xLocalData.SetQuaternion("A", "q", new Quaternion(0f, 0f, 0.5f, 1f));

            Assert.Equal("Hero", xLocalData.GetString("A", "name"));
            Assert.True(xLocalData.GetBoolean("A", "flag"));
            Assert.Equal(-7, xLocalData.GetInt("A", "int"));
            Assert.Equal(1L << 40, xLocalData.GetLong("A", "long"));
            Assert.Equal(1.5f, xLocalData.GetFloat("A", "float"));
            Assert.Equal(2.25, xLocalData.GetDouble("A", "double"));
            Assert.Equal(when, xLocalData.GetDateTime("A", "when"));
            Assert.Equal(new Vector2(1.5f, -2f), xLocalData.GetVector2("A", "v2"));
            Assert.Equal(new Vector3(1f, 2f, 3f), xLocalData.GetVector3("A", "v3"));
            Assert.Equal(new Vector4(1f, 2f, 3f, 4f), xLocalData.GetVector4("A", "v4"));
            Assert.Equal(new Quaternion(0f, 0f, 0.5f, 1f), xLocalData.GetQuaternion("A", "q"));

            // The raw PlayerPrefs key is the device id, the account and the key joined together.
            // The stored text must exist but must not contain the plain value.
            var stored = PlayerPrefs.GetString(SystemInfo.deviceUniqueIdentifier + "A" + "name");
            Assert.NotEmpty(stored);
            Assert.DoesNotContain("Hero", stored);
            // Account B never wrote anything, so each getter falls back to its type's default:
            // null, false and 0. An unknown key in account A does the same.
            Assert.Null(xLocalData.GetString("B", "name"));
            Assert.False(xLocalData.GetBoolean("B", "flag"));
            Assert.Equal(0, xLocalData.GetInt("B", "int"));
            Assert.False(xLocalData.GetBoolean("A", "missing"));
        }

        [Fact]
        public void PlayerPrefabWrapsPlayerPrefsWithLongAndDateTime()
        {
            EngineHost.Reset();
            // The component form stores long and DateTime values, which plain PlayerPrefs has no
            // setters for.
            var prefs = new GameObject("Prefs").AddComponent<xUnityPlayerPrefab>();
            var when = new DateTime(2021, 12, 31, 23, 59, 58);
            prefs.SetBoolean("on", true);
            prefs.SetLong("long", 1L << 40);
            prefs.SetString("text", "abc");
            prefs.SetDateTime("when", when);

            Assert.True(prefs.GetBoolean("on"));
            // Missing keys read back as false and 0L.
            Assert.False(prefs.GetBoolean("off"));
            Assert.Equal(1L << 40, prefs.GetLong("long"));
            Assert.Equal(0L, prefs.GetLong("none"));
            Assert.Equal("abc", prefs.GetString("text"));
            Assert.Equal(when, prefs.GetDateTime("when"));
        }
        #endregion

        #region Inspector wrappers
        [Fact]
        public void ApplicationWrapperLoadsASceneByName()
        {
            EngineHost.Reset();
            // Registers scene index 1, named Second, whose loader creates a marker object. One
            // Step runs before the marker is searched for.
            EngineHost.AddScene(1, "Second", () => new GameObject("SecondMarker"));
            new GameObject("App").AddComponent<xUnityApplication>().LoadScene("Second");
            EngineHost.Step();
            Assert.NotNull(GameObject.Find("SecondMarker"));
        }

        [Fact]
        public void ConverterClipboardAndTestValueWrappers()
        {
            EngineHost.Reset();
            // The log level is raised so that the clipboard log line checked below is emitted.
            xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
            var converter = new GameObject("Converter").AddComponent<xUnityConverter>();
            Assert.Equal(2.5f, converter.ToSingle("2.5"));

            xUnityClipboard.Set("copied");
            Assert.Equal("copied", xUnityClipboard.Get());
            Assert.Contains(EngineHost.Logs, l => l.Contains("Clipboard.Set=copied"));

            // Each test value holds an editor value and a build value, chosen by
            // EngineHost.IsEditor. While it is true the casts give 10 and dev; once it is false
            // they give 99 and live.
            var limit = new xUnityTestInt32(10, 99);
            var name = new xUnityTestString("dev", "live");
            Assert.Equal(10, (int)limit);
            Assert.Equal("dev", (string)name);
            EngineHost.IsEditor = false;
            Assert.Equal(99, (int)limit);
            Assert.Equal("live", name.ToString());
            // With the editor flag off the build value false is returned, and casting a null
            // wrapper gives 0 instead of throwing.
            Assert.False((bool)new xUnityTestBoolean(true, false));
            Assert.Equal(0, (int)(xUnityTestInt32)null);
        }

        [Fact]
        public void CopyValuesCopiesNamedMembersBetweenComponents()
        {
            EngineHost.Reset();
            var source = new GameObject("Source").AddComponent<Gauge>();
            source.Speed = 3f;
            source.Label = "fast";
            var target = new GameObject("Target").AddComponent<Gauge>();
            var copier = new GameObject("Copier").AddComponent<xUnityCopyValues>();
            // From and To pair up by index. Speed is located by object name and spelled in lower
            // case, while Label is located through a direct GameObject reference.
            copier.From = new[]
            {
                new xUnityValueInfo { ObjectName = "Source", CompoName = "Gauge", FieldName = "speed" },
                new xUnityValueInfo { GameObject = source.gameObject, CompoName = "Gauge", FieldName = "Label" },
            };
            copier.To = new[]
            {
                new xUnityValueInfo { ObjectName = "Target", CompoName = "Gauge", FieldName = "Speed" },
                new xUnityValueInfo { ObjectName = "Target", CompoName = "Gauge", FieldName = "Label" },
            };
            copier.Execute();
            Assert.Equal(3f, target.Speed);
            Assert.Equal("fast", target.Label);

            // With To cut to one entry the two lists differ in length, and Execute leaves the
            // target at 3 even though the source is now 4.
            copier.To = copier.To.Take(1).ToArray();
            source.Speed = 4f;
            copier.Execute();
            Assert.Equal(3f, target.Speed);

            // An unknown object makes Value return null and log an exception line naming the
            // object, component and field.
            Assert.Null(new xUnityValueInfo { ObjectName = "Nowhere", CompoName = "Gauge", FieldName = "Speed" }.Value);
            Assert.Contains(EngineHost.Logs, l => l.Contains("Exception : GetValue = Nowhere.Gauge.Speed"));
        }

        [Fact]
        public void MemoryManagerCollectsOnItsFramesAndWarnsWhenSlow()
        {
            EngineHost.Reset();
            xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
            // With 0.02 per frame, six steps cover both the 2-frame and the 3-frame counts, and
            // the thresholds of 1000 keep any Speed= line out of the log.
            EngineHost.DeltaTime = 0.02f;
            var memory = new GameObject("Memory").AddComponent<xUnityMemoryManager>();
            memory.GCFrameCount = 2;
            memory.RCFrameCount = 3;
            memory.GCWarningSpeed = 1000;
            memory.RCWarningSpeed = 1000;
            EngineHost.Step(6);
            Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("Speed="));

            // With thresholds of 0 the next six frames log both GCSpeed and RCSpeed lines, tagged
            // with the object, the class and FixedUpdate.
            memory.GCWarningSpeed = 0;
            memory.RCWarningSpeed = 0;
            EngineHost.Step(6);
            Assert.Contains(EngineHost.Logs, l => l.Contains("[Memory] [xUnityMemoryManager] [FixedUpdate]") && l.Contains("GCSpeed="));
            Assert.Contains(EngineHost.Logs, l => l.Contains("RCSpeed="));
        }
        #endregion

        #region Networked objects
        [Fact]
        public void NetworkObjectTextRoundTripsThroughItsTable()
        {
            EngineHost.Reset();
            var hero = new HeroObject(3, "hero") { Weapon = "axe" };
            // Type and name are stored as strings, and OBJECT_DATA holds every member as
            // {Key=value,...}. The pairs are sorted ordinally so the assertion does not depend on
            // their order.
            var table = hero.ToHashTable();
            Assert.Equal("3", table["OBJECT_TYPE"]);
            Assert.Equal("hero", table["OBJECT_NAME"]);
            var data = table["OBJECT_DATA"];
            Assert.StartsWith("{", data);
            Assert.EndsWith("}", data);
            Assert.Equal(new[] { "Name=hero", "Type=3", "Weapon=axe" }, data.Trim('{', '}').Split(',').OrderBy(s => s, StringComparer.Ordinal));

            var copy = new HeroObject(table);
            Assert.Equal(3, copy.Type);
            Assert.Equal("hero", copy.Name);
            Assert.Equal("axe", copy.Weapon);
        }

        [Fact]
        public void PolicyProbeFindsTheCrossDomainPolicy()
        {
            // The policy server answers the policy-file request with a NUL-terminated cross-domain
            // policy. The echo server only returns the line it was sent, so it never supplies a
            // policy.
            var policy = new TestTcpServer(reader => reader.ReadLine() == "<policy-file-request/>"
                ? "<?xml version=\"1.0\"?><cross-domain-policy><allow-access-from domain=\"*\" to-ports=\"*\"/></cross-domain-policy>\0"
                : "unknown request\0");
            using (policy)
            using (var echo = new TestTcpServer(reader => reader.ReadLine() + "\0"))
            {
                Assert.True(xPolicyConnection.Request("127.0.0.1", policy.Port));
                Assert.False(xPolicyConnection.Request("127.0.0.1", echo.Port));
            }
            // Once both servers are disposed the port refuses connections, and Request throws
            // rather than returning false.
            Assert.ThrowsAny<SocketException>(() => xPolicyConnection.Request("127.0.0.1", policy.Port));
        }
        #endregion
    }
}
