/*
 * Tests the xDebug logger through EngineHost, which records each log line. Covered are level
 * filtering, the call trace after a message, repeat limits, dumping to a file,
 * xUnityProjectManager choosing the editor or the player level, and the prefixes an xMonoBehaviour
 * adds. Each test resets EngineHost first. Two tests change static xDebug settings inside try, so
 * that finally can restore the defaults.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Velvero;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    /// <summary>Logs from inside a frame, as a game component does.</summary>
    public class LogProbe : xMonoBehaviour
    {
        /// <summary>
        /// Left null, so the Assert calls in Start report it.
        /// </summary>
        public object Target;

        void Start()
        {
            // The two values are joined with a comma in the output, as hello,1.
            Log("hello", 1);
            Warning("careful");
            Error("broken");
            // The string form names a member to check; its log reads Target == null.
            Assert("Target");
            Assert(Target != null, "no target");
            // A true condition logs nothing.
            Assert(this != null, "never shown");
        }
    }

    public class LoggingTests
    {
        /// <summary>
        /// The xDebug settings are static and shared by all tests, so each test that changes them
        /// puts these values back in finally.
        /// </summary>
        static void RestoreDefaults()
        {
            xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
            xDebug.IsDump = false;
            xDebug.Header = "Velvero";
            xDebug.sDepth = 2;
        }

        [Fact]
        public void XDebugFiltersByLevelLimitsRepeatsAndDumpsToAFile()
        {
            EngineHost.Reset();
            try
            {
                // At Test level a plain Log is dropped, while a Release log and a warning are
                // still shown.
                xDebug.LogLevel = xDebug.eLogLevel.Test;
                xDebug.Log("below-level");
                xDebug.Log(xDebug.eLogLevel.Release, "at-release");
                xDebug.LogWarning("warning-always");
                var key = Guid.NewGuid().ToString();
                // Four calls with a limit of 2 must log exactly twice. A fresh Guid key keeps the
                // count apart from other calls.
                for (int i = 0; i < 4; i++)
                    xDebug.LogLimit(key, "limited", 2);

                Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("below-level"));
                var shown = EngineHost.Logs.Single(l => l.Contains("at-release"));
                Assert.Contains("[Velvero] at-release", shown);
                // The trace under the message starts at the caller.
                Assert.Contains("⇒ LoggingTests.XDebugFiltersByLevelLimitsRepeatsAndDumpsToAFile", shown);
                Assert.Single(EngineHost.LogsOf(LogType.Warning), l => l.Contains("warning-always"));
                Assert.Equal(2, EngineHost.Logs.Count(l => l.Contains("limited")));

                xDebug.Header = "DumpTest";
                // The dump file name is the header, a dash, and the date from xTime.DateToString,
                // under persistentDataPath. Deleting the file first means the reads below see only
                // this test's lines.
                var file = Path.Combine(Application.persistentDataPath, "DumpTest-" + xTime.DateToString(DateTime.Now) + ".log");
                File.Delete(file);
                xDebug.IsDump = true;
                xDebug.LogError("dumped-error");
                // This log is below the level, so it is neither shown nor dumped.
                xDebug.Log("dumped-hidden");
                Assert.Contains("[DumpTest] dumped-error", File.ReadAllText(file));
                Assert.DoesNotContain("dumped-hidden", File.ReadAllText(file));
            }
            finally
            {
                RestoreDefaults();
            }
        }

        [Fact]
        public void ProjectManagerAppliesTheEditorOrThePlayerLogLevel()
        {
            EngineHost.Reset();
            try
            {
                xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
                // EngineHost runs as the editor here, so the editor level DebugHigh applies, along
                // with the depth and the header.
                var editor = Manager(xDebug.eLogLevel.DebugHigh, xDebug.eLogLevel.Release, "EditorHdr");
                Assert.Equal(xDebug.eLogLevel.DebugHigh, xDebug.LogLevel);
                Assert.Equal(1, xDebug.sDepth);
                Assert.Contains(EngineHost.Logs, l => l.Contains("[EditorHdr]") && l.Contains("Header = EditorHdr"));

                // As a player, the LogLevel field is used instead, and Test hides normal logs.
                EngineHost.IsEditor = false;
                Manager(xDebug.eLogLevel.DebugLow, xDebug.eLogLevel.Test, "PlayerHdr");
                Assert.Equal(xDebug.eLogLevel.Test, xDebug.LogLevel);
                xDebug.Log("normal-in-player");
                Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("normal-in-player"));
            }
            finally
            {
                RestoreDefaults();
            }
        }

        /// <summary>
        /// Builds a project manager whose fields are set through Spawn's callback.
        /// </summary>
        static xUnityProjectManager Manager(xDebug.eLogLevel EditorLevel, xDebug.eLogLevel PlayerLevel, string Header) =>
            Spawn<xUnityProjectManager>("ProjectManager", manager =>
            {
                manager.LogLevelEditor = EditorLevel;
                manager.LogLevel = PlayerLevel;
                manager.LogDepth = 1;
                manager.LogHeader = Header;
            });

        [Fact]
        public void BehaviourLogsCarryObjectClassAndMethodAndAssertReportsNulls()
        {
            EngineHost.Reset();
            xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
            new GameObject("Hero").AddComponent<LogProbe>();
            // One step runs Start on the new component.
            EngineHost.Step();

            // A behaviour's log is prefixed by the object name, the class and the method, each in
            // brackets.
            Assert.Contains(EngineHost.Logs, l => l.Contains("[Hero] [LogProbe] [Start] hello,1"));
            Assert.Contains(EngineHost.LogsOf(LogType.Warning), l => l.Contains("[Hero] [LogProbe] [Start] careful"));
            var errors = EngineHost.LogsOf(LogType.Error);
            Assert.Contains(errors, l => l.Contains("[Hero] [LogProbe] [Start] broken"));
            Assert.Contains(errors, l => l.Contains("[LogProbe] [Start] Target == null"));
            Assert.Contains(errors, l => l.Contains("[LogProbe] [Start] no target"));
            Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("never shown"));
        }
    }
}
