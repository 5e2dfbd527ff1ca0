using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class ScrollListTests
    {
        // The console as its prefab holds it: a 300x200 list whose viewport (pivot top left)
        // holds a content column (layout group, size fitter) with one row template of height 20,
        // a scrollbar, and the xUnityConsole with its detail text above them.
        static xConsoleView ConsoleScene(out xUnityConsole Console)
        {
            new GameObject("Tweens").AddComponent<xTweenManager>();
            var root = new GameObject("Console", typeof(RectTransform));
            root.SetActive(false);
            ((RectTransform)root.transform).sizeDelta = new Vector2(300f, 400f);
            Console = root.AddComponent<xUnityConsole>();
            Console.detailText = xUIBehaviour.CreateChild<Text>(root, "Detail");

            var list = xUIBehaviour.CreateChild<RectTransform>(root, "List");
            list.anchorMin = list.anchorMax = new Vector2(0.5f, 0.5f);
            list.sizeDelta = new Vector2(300f, 200f);
            var viewport = xUIBehaviour.CreateChild<Image>(list.gameObject, "Viewport").rectTransform;
            viewport.gameObject.AddComponent<Mask>();
            viewport.pivot = new Vector2(0f, 1f);
            var layout = xUIBehaviour.CreateChild<VerticalLayoutGroup>(viewport.gameObject, "Content");
            layout.spacing = 2f;
            layout.childForceExpandHeight = false;
            layout.gameObject.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.MinSize;
            var content = (RectTransform)layout.transform;
            content.anchorMin = new Vector2(0f, 1f);
            content.pivot = new Vector2(0f, 1f);
            var row = xUIBehaviour.CreateChild<xConsoleViewElement>(layout.gameObject, "Row");
            row.GetComponent<LayoutElement>().minHeight = 20f;
            row.icon = xUIBehaviour.CreateChild<Image>(row.gameObject, "icon");
            row.message = xUIBehaviour.CreateChild<Text>(row.gameObject, "message");
            var scrollbar = xUIBehaviour.CreateChild<Scrollbar>(list.gameObject, "Scrollbar");
            scrollbar.gameObject.AddComponent<Image>();
            scrollbar.handleRect = xUIBehaviour.CreateChild<Image>(scrollbar.gameObject, "Handle").rectTransform;

            var view = list.gameObject.AddComponent<xConsoleView>();
            view.viewport = viewport;
            view.content = content;
            view.horizontal = false;
            view.verticalScrollbar = scrollbar;
            root.SetActive(true);
            return view;
        }

        // The shown rows, top to bottom.
        static List<xConsoleViewElement> Rows(xConsoleView View)
        {
            var rows = new List<xConsoleViewElement>();
            foreach (Transform child in View.content)
                if (child.gameObject.activeSelf && child.GetComponent<xConsoleViewElement>() != null)
                    rows.Add(child.GetComponent<xConsoleViewElement>());
            return rows;
        }

        // Each row shows its item, and the rows follow the list without gaps.
        static void AssertConsistent(List<xConsoleViewElement> Rows)
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                Assert.Equal(Rows[i].Node.Value.message, Rows[i].message.text);
                if (i > 0)
                    Assert.Same(Rows[i - 1].Node.Next, Rows[i].Node);
            }
        }

        [Fact]
        public void ListRecyclesFewRowsOverManyItems()
        {
            EngineHost.Reset();
            var view = ConsoleScene(out _);
            var items = new List<xConsoleViewItem>();
            for (int i = 0; i < 100; i++)
            {
                items.Add(new xConsoleViewItem { message = "line " + i, stackTrace = "trace " + i });
                view.AddAfterItem(items[i]);
            }
            EngineHost.Step(300);

            var rows = Rows(view);
            // 200 / (20 + 2) rows fill the viewport; the list keeps up to one viewport more above it.
            Assert.InRange(rows.Count, 10, 21);
            AssertConsistent(rows);
            Assert.Equal("line 99", rows.Last().message.text);
            var scrollbar = view.transform.Find("Scrollbar").GetComponent<Scrollbar>();
            Assert.InRange(scrollbar.value, 0.9f, 1f);

            view.ScrollTop();
            EngineHost.Step(60);
            rows = Rows(view);
            Assert.Equal("line 0", rows.First().message.text);
            AssertConsistent(rows);
            Assert.InRange(scrollbar.value, 0f, 0.1f);

            view.ScrollBottom();
            EngineHost.Step(60);
            rows = Rows(view);
            Assert.Equal("line 99", rows.Last().message.text);

            view.RemoveItem(items[97]);
            EngineHost.Step(60);
            rows = Rows(view);
            AssertConsistent(rows);
            Assert.DoesNotContain(rows, r => r.Node.Value == items[97]);
            Assert.Equal("line 99", rows.Last().message.text);

            // Cleared away from the bottom, where rows were still to come below.
            view.ScrollTop();
            EngineHost.Step(60);
            view.Clear();
            EngineHost.Step(60);
            Assert.Empty(Rows(view));
            view.AddAfterItem(new xConsoleViewItem { message = "after clear" });
            EngineHost.Step(60);
            Assert.Equal(new[] { "after clear" }, Rows(view).Select(r => r.message.text));
        }

        [Fact]
        public void ConsoleRowClickShowsAndCopiesTheStackTrace()
        {
            EngineHost.Reset();
            var view = ConsoleScene(out var console);
            foreach (var name in new[] { "first", "second", "third" })
                view.AddAfterItem(new xConsoleViewItem { message = name, stackTrace = name + " at Game.Update()" });
            EngineHost.Step(30);

            var rows = Rows(view);
            Assert.Equal(new[] { "first", "second", "third" }, rows.Select(r => r.message.text));
            rows[1].OnPointerClick(new PointerEventData());
            Assert.Equal("second at Game.Update()", console.detailText.text);
            Assert.Equal("second at Game.Update()", GUIUtility.systemCopyBuffer);
        }
    }
}
