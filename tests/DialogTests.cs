/*
 * Checks the UI behaviours under a 400 × 300 canvas: xDialog moving between its closed and open
 * positions, xGUIDialog sending a button click to the action given at Open, xUIView.ShowOnly, and
 * xUIBehaviour.CreateChild. Components are added while their object is inactive and configured
 * before activation and a Step. Unity defers start-up callbacks on an inactive object until it is
 * activated, so those callbacks see the fields already set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class DialogTests
    {
        static GameObject Canvas()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(400f, 300f);
            return canvas;
        }

        [Fact]
        public void DialogOpensAndClosesBetweenItsPositions()
        {
            EngineHost.Reset();
            var go = new GameObject("Dialog", typeof(RectTransform));
            // Kept inactive so the dialog's start-up runs only after both positions are assigned
            // below.
            go.SetActive(false);
            go.transform.SetParent(Canvas().transform, false);
            var dialog = go.AddComponent<xDialog>();
            dialog.OriginalPosition = new Vector3(0f, 600f, 0f);
            dialog.OpenPosition = new Vector3(10f, 0f, 0f);
            go.SetActive(true);
            EngineHost.Step();

            // After start-up the dialog sits at OriginalPosition and reports closed. Open and
            // Close then move it at once, with no Step.
            Assert.Equal(600f, go.transform.localPosition.y);
            Assert.False(dialog.IsOpen());
            dialog.Open();
            Assert.Equal(10f, go.transform.localPosition.x);
            Assert.Equal(0f, go.transform.localPosition.y);
            Assert.True(dialog.IsOpen());
            dialog.Close();
            Assert.Equal(600f, go.transform.localPosition.y);
            Assert.False(dialog.IsOpen());
        }

        [Fact]
        public void GUIDialogShowsTheMessageAndAButtonRunsItsActionAndCloses()
        {
            EngineHost.Reset();
            var root = new GameObject("GUIDialog", typeof(RectTransform));
            root.SetActive(false);
            root.transform.SetParent(Canvas().transform, false);
            var dialog = root.AddComponent<xGUIDialog>();
            dialog.Panel = xUIBehaviour.CreateChild<RectTransform>(root, "Panel").gameObject;
            dialog.Message = xUIBehaviour.CreateChild<Text>(dialog.Panel, "Message");
            dialog.IconImage = xUIBehaviour.CreateChild<Image>(dialog.Panel, "Icon");
            dialog.YesButton = xUIBehaviour.CreateChild<Button>(dialog.Panel, "Yes");
            dialog.NoButton = xUIBehaviour.CreateChild<Button>(dialog.Panel, "No");
            dialog.CancelButton = xUIBehaviour.CreateChild<Button>(dialog.Panel, "Cancel");
            dialog.Panel.SetActive(false);
            root.SetActive(true);
            EngineHost.Step();

            string ran = "";
            xGUIDialog.I.Open("Quit the game?", () => ran += "yes", () => ran += "no", () => ran += "cancel");
            // Open on the singleton reaches the dialog built here, fills the message and shows the
            // panel. The icon stays hidden because none was given.
            Assert.Same(dialog, xGUIDialog.I);
            Assert.Equal("Quit the game?", dialog.Message.text);
            Assert.True(dialog.Panel.activeSelf);
            Assert.False(dialog.IconImage.gameObject.activeSelf);
            dialog.YesButton.OnPointerClick(new PointerEventData());
            Assert.Equal("yes", ran);
            Assert.False(dialog.Panel.activeSelf);

            // A second open drops the first one's actions.
            xGUIDialog.I.Open("Again?", null, () => ran += ",no", null);
            Assert.True(dialog.Panel.activeSelf);
            dialog.YesButton.OnPointerClick(new PointerEventData());
            Assert.Equal("yes", ran);
            Assert.False(dialog.Panel.activeSelf);
        }

        [Fact]
        public void UIViewShowOnlyShowsOneViewAndHidesTheOthers()
        {
            EngineHost.Reset();
            var canvas = Canvas();
            xUIView View(string name, float y)
            {
                var go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(canvas.transform, false);
                go.transform.position = new Vector3(0f, y, 0f);
                return go.AddComponent<xUIView>();
            }
            var a = View("A", 500f);
            var b = View("B", 900f);
            EngineHost.Step();
            // Views start hidden and inactive after their first step.
            Assert.False(a.Visible);
            Assert.False(a.gameObject.activeSelf);

            a.Visible = true;
            b.Visible = true;
            Assert.True(a.gameObject.activeSelf);
            // A visible view is moved to y = 0.
            Assert.Equal(0f, a.transform.position.y);
            b.ShowOnly();
            Assert.False(a.Visible);
            Assert.False(a.gameObject.activeSelf);
            // ShowOnly hides A and returns it to the y of 500 it had before being shown.
            Assert.Equal(500f, a.transform.position.y);
            Assert.True(b.Visible);
            Assert.Equal(0f, b.transform.position.y);
        }

        [Fact]
        public void CreateChildMakesAFullSizeChild()
        {
            EngineHost.Reset();
            var canvas = Canvas();
            var image = xUIBehaviour.CreateChild<Image>(canvas, "Background");
            Assert.Equal("Background", image.name);
            Assert.Same(canvas.transform, image.transform.parent);
            // The child stretches to its parent's 400 × 300 rect.
            Assert.Equal(400f, image.rectTransform.rect.width);
            Assert.Equal(300f, image.rectTransform.rect.height);

            // A second level fills the first, and a missing name falls back to the type name.
            var text = xUIBehaviour.CreateChild<Text>(image.gameObject);
            Assert.Equal("Text", text.name);
            Assert.Equal(400f, text.rectTransform.rect.width);
        }
    }
}
