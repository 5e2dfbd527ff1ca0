/*
 * Tests the reload scene and the Android connector against the engine stub. The scene tests
 * register scene builders by index, load one, run frames, and count how often each scene is built
 * while event data is cleared and its load flag reset. The connector tests use a subclass that
 * records every reply that has no waiting callback. In the editor, a request answers itself at
 * once; in a player with no device, a call logs an error and returns null.
 */
using System.Collections.Generic;
using Dorvaria.Japan;
using UnityEngine;
using UnityEngine.SceneManagement;
using Velvero.Android;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    /// <summary>A game's connector: replies without a waiting callback arrive here.</summary>
    public class ProbeConnector : xAndroidConnector
    {
        /// <summary>
        /// Each entry is the method name followed by its parameters, comma-joined in brackets.
        /// </summary>
        public List<string> Got = new List<string>();
        protected override void OnAndroid(string MethodName, params string[] Params)
        {
            Got.Add(MethodName + "(" + string.Join(",", Params) + ")");
        }
    }

    public class SslAndroidTests
    {
        [Fact]
        public void StartShowsTheSplashThenTheReloadSceneClearsEventsAndBuildsSceneZeroAgain()
        {
            // What example/Program.cs does.
            EngineHost.Reset();
            int splashes = 0, reloads = 0;
            DB_Event.Events = new List<object> { "event1", "event2" };
            DB_Event.IsLoadData = true;
            // Building scene 0 counts a splash and creates the project manager and the splash.
            EngineHost.AddScene(0, "Splash", () =>
            {
                splashes++;
                var o = new GameObject("Project");
                o.AddComponent<xUnityProjectManager>();
                o.AddComponent<xSplash>();
            });
            EngineHost.AddScene(1, "Reload", () => { reloads++; new GameObject("Reload").AddComponent<sslReloadScene>(); });
            SceneManager.LoadScene(0);

            // Long enough for the splash to hand over to scene 1 once, but not for the reload to
            // come back round.
            EngineHost.RunFor(1.2f);
            Assert.Equal(1, reloads);
            Assert.Empty(DB_Event.Events);
            Assert.False(DB_Event.IsLoadData);
            Assert.Equal(1, splashes);
            EngineHost.RunFor(1f);
            // Another second lets the reload scene load scene 0 again, so it is built a second
            // time.
            Assert.Equal(2, splashes);
        }

        [Fact]
        public void ReloadSceneLoadsSceneZeroWhenNothingWasLoaded()
        {
            EngineHost.Reset();
            int loads = 0;
            EngineHost.AddScene(0, "Title", () => loads++);

            // Never loaded: nothing to clear, the flag is still reset and scene 0 still loads.
            DB_Event.Events = null;
            DB_Event.IsLoadData = true;
            new GameObject("Reload").AddComponent<sslReloadScene>();
            EngineHost.Step();
            Assert.False(DB_Event.IsLoadData);
            EngineHost.RunFor(1.1f);
            Assert.Equal(1, loads);
        }

        [Fact]
        public void EditorLoopsCallsBack()
        {
            EngineHost.Reset();
            var connector = new GameObject("AndroidConnector").AddComponent<ProbeConnector>();

            var replies = new List<string[]>();
            connector.Request("getId", reply => replies.Add(reply), "a", "b");
            // In the editor the callback runs at once with the request's own parameters.
            Assert.Single(replies);
            Assert.Equal(new[] { "a", "b" }, replies[0]);
            // The "¡" character separates the method name from its parameters; with no callback
            // waiting, this reply goes to OnAndroid.
            connector.OnResponse("getId¡c");
            Assert.Single(replies);
            Assert.Equal(new[] { "getId(c)" }, connector.Got);

            // In the editor, Call returns null and the call itself reaches OnAndroid as "ping()".
            Assert.Null(connector.Call("ping"));
            connector.OnResponse("m¡x¡y");
            // A null response adds nothing to Got.
            connector.OnResponse(null);
            Assert.Equal(new[] { "getId(c)", "ping()", "m(x,y)" }, connector.Got);
        }

        [Fact]
        public void PlayerWithoutDeviceLogsTheFailedCall()
        {
            EngineHost.Reset();
            EngineHost.IsEditor = false;
            var connector = new GameObject("AndroidConnector").AddComponent<ProbeConnector>();

            Assert.Null(connector.Call("getId", "a", "b"));
            Assert.Empty(connector.Got);
            // The error log names the method and its parameters.
            Assert.Contains(EngineHost.LogsOf(LogType.Error), l => l.Contains("MethodName=getId,Params=a,b"));
        }
    }
}
