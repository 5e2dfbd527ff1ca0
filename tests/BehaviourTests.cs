using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class BehaviourTests
    {
        /// <summary>Creates an inactive object with T, lets Setup fill its fields, then wakes it.</summary>
        static T Spawn<T>(string Name, Action<T> Setup = null, Transform Parent = null) where T : Component
        {
            var go = new GameObject(Name);
            go.SetActive(false);
            if (Parent != null) go.transform.SetParent(Parent, false);
            var component = go.AddComponent<T>();
            Setup?.Invoke(component);
            go.SetActive(true);
            return component;
        }

        static void Press(KeyCode Key)
        {
            EngineHost.SetKey(Key, true);
            EngineHost.Step();
            EngineHost.SetKey(Key, false);
            EngineHost.Step();
        }

        #region Splash
        [Fact]
        public void SplashLoadsSceneOneAfterASecondAndGoesAfterDelayTime()
        {
            EngineHost.Reset();
            xSplash splash = null;
            EngineHost.AddScene(0, "Splash", () => splash = Spawn<xSplash>("Splash", s => s.DelayTime = 3f));
            EngineHost.AddScene(1, "Main", () => new GameObject("MainMarker"));
            SceneManager.LoadScene(0);
            EngineHost.Step();
            Assert.True(splash != null);

            EngineHost.RunFor(0.9f);
            Assert.Null(GameObject.Find("MainMarker"));
            EngineHost.RunFor(0.3f);
            Assert.NotNull(GameObject.Find("MainMarker"));
            Assert.True(splash != null);
            EngineHost.RunFor(1.5f);
            Assert.True(splash != null);
            EngineHost.RunFor(0.5f);
            Assert.True(splash == null);
        }

        [Fact]
        public void SplashScreenShowsARandomBackgroundLoadsSceneOneAndCloses()
        {
            EngineHost.Reset();
            EngineHost.ScreenWidth = 800;
            EngineHost.ScreenHeight = 600;
            var images = new[] { new Texture2D(400, 200, TextureFormat.RGBA32, false), new Texture2D(400, 200, TextureFormat.RGBA32, false) };
            EngineHost.AddScene(0, "SplashScreen", () => Spawn<xSplashScreen>("SplashScreen", s => { s.BGImages = images; s.DelayTime = 2f; }));
            EngineHost.AddScene(1, "Main", () => new GameObject("MainMarker"));
            SceneManager.LoadScene(0);
            EngineHost.Step();

            var screen = xSplashScreen.I;
            var background = screen.GetComponent<GUITexture>();
            Assert.Contains(background.texture, images);
            Assert.Equal(new Rect(-400f, -200f, 800f, 400f), background.pixelInset);
            EngineHost.Step(2);
            Assert.NotNull(GameObject.Find("MainMarker"));
            Assert.True(screen != null);

            screen.Close();
            EngineHost.Step();
            Assert.True(screen.GetComponent<GUITexture>() == null);
            EngineHost.RunFor(2.1f);
            Assert.True(screen == null);

            // Without images it reports the error and shows nothing.
            var empty = new GameObject("NoImages").AddComponent<xSplashScreen>();
            Assert.Contains(EngineHost.LogsOf(LogType.Error), l => l.Contains("BGImages == 0"));
            Assert.True(empty.GetComponent<GUITexture>() == null);
        }
        #endregion

        #region Cameras
        [Fact]
        public void DebugCameraTogglesItsChildCameraWithItsKeyInTheEditorOnly()
        {
            EngineHost.Reset();
            var rig = new GameObject("DebugRig");
            var view = new GameObject("DebugView", typeof(Camera)).GetComponent<Camera>();
            view.transform.SetParent(rig.transform, false);
            var debug = rig.AddComponent<xDebugCamera>();
            rig.SendMessage("Reset");
            Assert.Same(view, debug._Camera);
            debug.CullingMask = 1 << 8;
            view.depth = -1;

            Press(KeyCode.F1);
            Assert.Equal(100f, view.depth);
            Assert.Equal(1 << 8, view.cullingMask);
            Press(KeyCode.F2);
            Assert.Equal(100f, view.depth);
            Press(KeyCode.F1);
            Assert.Equal(-100f, view.depth);
            Assert.Equal(0, view.cullingMask);

            EngineHost.IsEditor = false;
            Press(KeyCode.F1);
            Assert.Equal(-100f, view.depth);
        }
        #endregion

        #region Small behaviours
        [Fact]
        public void AutoDestroyEndsItsObjectAndDontDestroyOutlivesASceneLoad()
        {
            EngineHost.Reset();
            EngineHost.AddScene(0, "First", () =>
            {
                new GameObject("Kept").AddComponent<xDontDestroy>();
                new GameObject("Plain");
                Spawn<xAutoDestroy>("Temporary", a => a.LifeTime = 0.5f);
            });
            EngineHost.AddScene(1, "Second", () => new GameObject("SecondMarker"));
            SceneManager.LoadScene(0);
            EngineHost.Step();

            EngineHost.RunFor(0.4f);
            Assert.NotNull(GameObject.Find("Temporary"));
            EngineHost.RunFor(0.2f);
            Assert.Null(GameObject.Find("Temporary"));

            SceneManager.LoadScene(1);
            EngineHost.Step();
            Assert.NotNull(GameObject.Find("SecondMarker"));
            Assert.NotNull(GameObject.Find("Kept"));
            Assert.Null(GameObject.Find("Plain"));
        }

        [Fact]
        public void ObitCirclesItsTargetByOrbitDegreesAFrame()
        {
            EngineHost.Reset();
            var sun = new GameObject("Sun");
            sun.transform.position = new Vector3(1f, 0f, 1f);
            var planet = Spawn<xObit>("Planet", o =>
            {
                o.Target = sun.transform;
                o.OrbitDegrees = 1f;
                o.transform.position = new Vector3(11f, 0f, 1f);
            });
            EngineHost.Step(90);
            var p = planet.transform.position;
            Assert.Equal(1f, p.x, 2);
            Assert.Equal(0f, p.y, 2);
            Assert.Equal(-9f, p.z, 2);
        }

        [Fact]
        public void FadeColorStartsFromItsColourAndDisablesOrDestroysAfterFinishDelay()
        {
            EngineHost.Reset();
            var disabled = Spawn<xFadeColor>("FadeOut", f => { f.Duration = 1f; f.FinishDelay = 0.5f; f.StartColor = Color.red; });
            var destroyed = Spawn<xFadeColor>("FadeAway", f => { f._FinishAction = xFadeColor.FinishAction.Destroy; f.Duration = 0.5f; f.FinishDelay = 2f; });
            Assert.Equal(Color.red, disabled.GetComponent<Image>().color);

            EngineHost.RunFor(0.9f);
            Assert.True(disabled.gameObject.activeSelf);
            EngineHost.RunFor(0.2f);
            Assert.False(disabled.gameObject.activeSelf);
            EngineHost.RunFor(0.8f);
            Assert.True(destroyed != null);
            EngineHost.RunFor(0.2f);
            Assert.True(destroyed == null);
        }

        [Fact]
        public void EnableToLastBiblingMovesItsObjectToTheEndOnEachEnable()
        {
            EngineHost.Reset();
            var panel = new GameObject("Panel").transform;
            var a = new GameObject("A").transform;
            var b = new GameObject("B").transform;
            var c = new GameObject("C").transform;
            foreach (var child in new[] { a, b, c }) child.SetParent(panel, false);
            a.gameObject.AddComponent<xEnableToLastBibling>();
            Assert.Same(a, panel.GetChild(2));
            b.SetAsLastSibling();
            a.gameObject.SetActive(false);
            a.gameObject.SetActive(true);
            Assert.Equal(new[] { "C", "B", "A" }, Enumerable.Range(0, 3).Select(i => panel.GetChild(i).name));
        }
        #endregion
    }
}
