/*
 * Exercises the engine's small behaviours on a simulated engine host: splash screens, drag and
 * debug cameras, auto destroy, orbiting, render queue overrides, colour fades and sibling
 * ordering. Each test calls EngineHost.Reset and builds objects or registers scene builders. It
 * then advances time with Step, which runs frames, or RunFor, which runs seconds, and checks the
 * resulting state. The Press and Drag helpers spread one key or mouse gesture over separate
 * frames, so a behaviour sees the down, move and up in different updates.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velvero;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    public class BehaviourTests
    {
        /// <summary>
        /// The key is down during one step and up during the next. The debug camera test relies on
        /// each call counting as one toggle and not a held key.
        /// </summary>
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
            // Captured by the scene builder so the test can later check whether the splash was
            // destroyed. The comparison with null uses Unity's overloaded equality, which reports
            // a destroyed component as null.
            xSplash splash = null;
            EngineHost.AddScene(0, "Splash", () => splash = Spawn<xSplash>("Splash", s => s.DelayTime = 3f));
            EngineHost.AddScene(1, "Main", () => new GameObject("MainMarker"));
            SceneManager.LoadScene(0);
            EngineHost.Step();
            Assert.True(splash != null);

            // Scene 1 must not exist at 0.9 s but must exist at 1.2 s, so the load happens at
            // about one second, independent of DelayTime.
            EngineHost.RunFor(0.9f);
            Assert.Null(GameObject.Find("MainMarker"));
            EngineHost.RunFor(0.3f);
            Assert.NotNull(GameObject.Find("MainMarker"));
            Assert.True(splash != null);
            // At 1.2 + 1.5 = 2.7 s the splash still exists, and at 3.2 s it is gone, which
            // brackets its DelayTime of 3 s.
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
            // Two candidate backgrounds are given, so the later Contains check accepts whichever
            // one the screen picks.
            EngineHost.AddScene(0, "SplashScreen", () => Spawn<xSplashScreen>("SplashScreen", s => { s.BGImages = images; s.DelayTime = 2f; }));
            EngineHost.AddScene(1, "Main", () => new GameObject("MainMarker"));
            SceneManager.LoadScene(0);
            EngineHost.Step();

            var screen = xSplashScreen.I;
            var background = screen.GetComponent<GUITexture>();
            Assert.Contains(background.texture, images);
            // A 400 × 200 image has a 2:1 aspect on an 800 × 600 screen. Filling the width gives
            // 800 × 400, and centring it gives an inset starting at (-400, -200).
            Assert.Equal(new Rect(-400f, -200f, 800f, 400f), background.pixelInset);
            // Two frames are enough for scene 1 to load. The screen itself stays alive until Close
            // is called.
            EngineHost.Step(2);
            Assert.NotNull(GameObject.Find("MainMarker"));
            Assert.True(screen != null);

            // Close removes the background on the next step. The object stays alive until the
            // later RunFor of 2.1 s, just past its DelayTime of 2 s.
            screen.Close();
            EngineHost.Step();
            Assert.True(screen.GetComponent<GUITexture>() == null);
            EngineHost.RunFor(2.1f);
            Assert.True(screen == null);

            // Without images it reports the error and shows nothing.
            var empty = new GameObject("NoImages").AddComponent<xSplashScreen>();
            // The check runs right after AddComponent without a Step, so the error must be logged
            // while the component is being added.
            Assert.Contains(EngineHost.LogsOf(LogType.Error), l => l.Contains("BGImages == 0"));
            Assert.True(empty.GetComponent<GUITexture>() == null);

            // On a portrait screen the image fills the height and keeps its aspect.
            EngineHost.ScreenWidth = 600;
            EngineHost.ScreenHeight = 800;
            var portrait = new[] { new Texture2D(200, 400, TextureFormat.RGBA32, false) };
            var tall = Spawn<xSplashScreen>("Portrait", s => s.BGImages = portrait);
            // A 200 × 400 image on a 600 × 800 screen fills the height of 800 and keeps its 1:2
            // aspect, giving a width of 400. Centred, that is (-200, -400, 400, 800).
            Assert.Equal(new Rect(-200f, -400f, 400f, 800f), tall.GetComponent<GUITexture>().pixelInset);
        }
        #endregion

        #region Cameras
        [Fact]
        public void DragCameraPansOverTheGroundAndLeavesPressesOverTheGui()
        {
            EngineHost.Reset();
            EngineHost.ScreenWidth = 800;
            EngineHost.ScreenHeight = 600;
            var ground = new GameObject("Ground", typeof(Collider));
            // The collider's top face is at y = 0 because it is 1 unit thick and centred at y =
            // -0.5.
            ground.GetComponent<Collider>().size = new Vector3(1000f, 1f, 1000f);
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            // With no rotation the GUI camera looks along +z. The screen centre (400, 300)
            // therefore rays straight into the button 10 units ahead, and the culling mask keeps
            // only layer 5, the button's layer.
            var gui = new GameObject("GUICamera", typeof(Camera)).GetComponent<Camera>();
            gui.transform.position = new Vector3(500f, 0f, 0f);
            gui.cullingMask = 1 << 5;
            var button = new GameObject("Button", typeof(Collider));
            button.layer = 5;
            button.transform.position = new Vector3(500f, 0f, 10f);
            button.GetComponent<Collider>().size = new Vector3(2f, 2f, 1f);
            var drag = Spawn<xDragCamera>("DragCamera", d =>
            {
                d.DragCamera = d.gameObject.AddComponent<Camera>();
                d.GUICamera = gui;
                // Mask 1 selects layer 0, the layer the ground object has by default.
                d.GroundLayerMask = 1;
                d.transform.position = new Vector3(0f, 10f, 0f);
                // A 90° turn about x swings the camera's forward from +z to -y, so it looks
                // straight down at the ground from 10 units up.
                d.transform.rotation = Quaternion.AngleAxis(90f, new Vector3(1f, 0f, 0f));
            });
            var camera = drag.transform;

            // A press over the GUI button moves nothing.
            Drag(new Vector3(400f, 300f, 0f), new Vector3(420f, 300f, 0f));
            Assert.Equal(new Vector3(0f, 10f, 0f), camera.position);

            // Dragging the ground 200 px to the right pans the camera to the left.
            Drag(new Vector3(100f, 300f, 0f), new Vector3(300f, 300f, 0f));
            // A 200 px drag to the right moves the camera in -x. Its height and z stay fixed, so
            // panning stays parallel to the ground.
            Assert.True(camera.position.x < -0.1f);
            Assert.Equal(10f, camera.position.y, 3);
            Assert.Equal(0f, camera.position.z, 3);
            // Its target is the ground under the screen centre, which moved with it.
            Assert.Equal(camera.position.x, drag.CameraTargetPos.x, 3);

            // Left unset, the GUI camera is the main one, here the drag camera, which also sees the ground.
            drag.GUICamera = drag.DragCamera;
            float x = camera.position.x;
            Drag(new Vector3(100f, 300f, 0f), new Vector3(300f, 300f, 0f));
            // The pan adds to the earlier one: the camera must end more than 0.1 left of where
            // this drag started.
            Assert.True(camera.position.x < x - 0.1f);
        }

        /// <summary>
        /// Press, move and release each get their own frame, so the behaviour sees the button go
        /// down at From, a held button at To, and then the release.
        /// </summary>
        static void Drag(Vector3 From, Vector3 To)
        {
            EngineHost.MousePosition = From;
            EngineHost.SetMouseButton(0, true);
            EngineHost.Step();
            EngineHost.MousePosition = To;
            EngineHost.Step();
            EngineHost.SetMouseButton(0, false);
            EngineHost.Step();
        }

        [Fact]
        public void DebugCameraTogglesItsChildCameraWithItsKeyInTheEditorOnly()
        {
            EngineHost.Reset();
            var rig = new GameObject("DebugRig");
            var view = new GameObject("DebugView", typeof(Camera)).GetComponent<Camera>();
            view.transform.SetParent(rig.transform, false);
            var debug = rig.AddComponent<xDebugCamera>();
            // Invoking Reset by message makes the component pick up the camera on its child, as
            // the following Same check confirms.
            rig.SendMessage("Reset");
            Assert.Same(view, debug._Camera);
            debug.CullingMask = 1 << 8;
            view.depth = -1;

            // The first F1 raises the child camera to depth 100 and applies CullingMask. F2
            // changes nothing. The second F1 drops the depth to -100 and clears the mask to 0.
            Press(KeyCode.F1);
            Assert.Equal(100f, view.depth);
            Assert.Equal(1 << 8, view.cullingMask);
            Press(KeyCode.F2);
            Assert.Equal(100f, view.depth);
            Press(KeyCode.F1);
            Assert.Equal(-100f, view.depth);
            Assert.Equal(0, view.cullingMask);

            // Outside the editor the key is ignored, so the depth stays at -100.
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
                // With a LifeTime of 0.5 s the object must still exist at 0.4 s and be gone by 0.6
                // s.
                Spawn<xAutoDestroy>("Temporary", a => a.LifeTime = 0.5f);
            });
            EngineHost.AddScene(1, "Second", () => new GameObject("SecondMarker"));
            SceneManager.LoadScene(0);
            EngineHost.Step();

            EngineHost.RunFor(0.4f);
            Assert.NotNull(GameObject.Find("Temporary"));
            EngineHost.RunFor(0.2f);
            Assert.Null(GameObject.Find("Temporary"));

            // Loading scene 1 removes the plain object from scene 0. The object carrying
            // xDontDestroy must survive alongside the new scene's marker.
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
                // The planet starts 10 units along +x from the sun (1, 0, 1).
                o.transform.position = new Vector3(11f, 0f, 1f);
            });
            // Ninety steps of 1° make a quarter turn about the vertical axis. The offset (10, 0,
            // 0) becomes (0, 0, -10), so the planet ends at (1, 0, -9).
            EngineHost.Step(90);
            var p = planet.transform.position;
            Assert.Equal(1f, p.x, 2);
            Assert.Equal(0f, p.y, 2);
            Assert.Equal(-9f, p.z, 2);
        }

        [Fact]
        public void RenderQueueModifiersGiveRenderersOwnMaterialCopiesAndDestroyThem()
        {
            EngineHost.Reset();
            var shared = new Material("Shared");
            var single = Spawn<xRenderQueueModifier>("Single", m =>
            {
                m.RenderQueue = 3100;
                // The single modifier affects the renderer on its own object. The group modifier's
                // renderers are two children, one of them on a particle object.
                m.gameObject.AddComponent<Renderer>().sharedMaterial = shared;
            });
            Renderer mesh = null, sparks = null;
            var group = Spawn<xRenderQueueModifiers>("Group", m =>
            {
                m.RenderQueue = 4000;
                mesh = new GameObject("Mesh", typeof(Renderer)).GetComponent<Renderer>();
                sparks = new GameObject("Sparks", typeof(ParticleSystem)).GetComponent<Renderer>();
                mesh.transform.SetParent(m.transform, false);
                sparks.transform.SetParent(m.transform, false);
                mesh.sharedMaterial = sparks.sharedMaterial = shared;
            });
            EngineHost.Step();

            // Reading material gives each renderer's own copy. The test expects queues 3100, 4000
            // and 4000 on those copies, while the shared material keeps 2000.
            var copies = new[] { single.GetComponent<Renderer>().material, mesh.material, sparks.material };
            Assert.Equal(new[] { 3100, 4000, 4000 }, copies.Select(c => c.renderQueue));
            Assert.DoesNotContain(shared, copies);
            Assert.Equal(2000, shared.renderQueue);

            UnityEngine.Object.Destroy(single.gameObject);
            UnityEngine.Object.Destroy(group.gameObject);
            // The copies are destroyed from OnDestroy, so they go at the end of the next frame.
            EngineHost.Step(2);
            // Each copy compares equal to null after destruction, while the shared material
            // survives.
            Assert.All(copies, c => Assert.True(c == null));
            Assert.True(shared != null);
        }

        [Fact]
        public void FadeColorStartsFromItsColourAndDisablesOrDestroysAfterFinishDelay()
        {
            EngineHost.Reset();
            // The first fade leaves _FinishAction at its default and ends by deactivating its
            // object. The second is switched to Destroy.
            var disabled = Spawn<xFadeColor>("FadeOut", f => { f.Duration = 1f; f.FinishDelay = 0.5f; f.StartColor = new Color(1f, 0f, 0f, 1f); });
            var destroyed = Spawn<xFadeColor>("FadeAway", f => { f._FinishAction = xFadeColor.FinishAction.Destroy; f.Duration = 0.5f; f.FinishDelay = 2f; });
            // The image takes StartColor as soon as the component is spawned, before any step.
            Assert.Equal(new Color(1f, 0f, 0f, 1f), disabled.GetComponent<Image>().color);

            // The first object must be deactivated between 0.9 s and 1.1 s. The second must still
            // exist at 1.9 s and be destroyed by 2.1 s.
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
            var a = new GameObject("A", typeof(Image)).transform;
            var b = new GameObject("B", typeof(Image)).transform;
            var c = new GameObject("C", typeof(Image)).transform;
            foreach (var child in new[] { a, b, c }) child.SetParent(panel, false);
            // Adding the component moves A to the end at once, giving B, C, A.
            a.gameObject.AddComponent<xEnableToLastBibling>();
            Assert.Same(a, panel.GetChild(2));
            // After B is moved last the order is C, A, B. Re-enabling A moves it to the end again,
            // giving C, B, A.
            b.SetAsLastSibling();
            a.gameObject.SetActive(false);
            a.gameObject.SetActive(true);
            Assert.Equal(new[] { "C", "B", "A" }, Enumerable.Range(0, 3).Select(i => panel.GetChild(i).name));
        }
        #endregion
    }
}
