/*
 * Tests the recycling scroll list behind the console, which shows many linked items with a few
 * reused rows. ConsoleScene builds the prefab's hierarchy in code for a vertical view or a
 * horizontal one and wakes it. Each test adds, inserts or removes items, runs frames so the list
 * can rebuild, then reads the active rows. It checks that each row shows its own item, that
 * neighbouring rows hold neighbouring nodes, and where the first or last row sits. The last test
 * sends log lines through xDebug into the console and clicks a row to show and copy its stack
 * trace.
 */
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
        /// <summary>
        /// The horizontal view type; ConsoleScene spots it by type and builds every part turned on
        /// its side.
        /// </summary>
        class HList : xInfiniteHScrollRect<xConsoleViewElement, xConsoleViewItem> { }

        // The console as its prefab holds it: a 300xHeight list whose viewport (pivot top left)
        // holds a content column (layout group, size fitter) with one row template of height 20,
        // a scrollbar, and the xUnityConsole with its detail text above them. An HList lies on
        // its side: a content row whose row template is 20 wide.
        static T ConsoleScene<T>(out xUnityConsole Console, float Height = 200f) where T : ScrollRect
        {
            // Every orientation choice below follows this flag: layout kind, expand axes, fitter
            // axis, anchors, scroll axes and scrollbar slot.
            bool h = typeof(T) == typeof(HList);
            new GameObject("Tweens").AddComponent<xTweenManager>();
            var root = new GameObject("Console", typeof(RectTransform));
            // The root is inactive while the hierarchy is wired, so the console and the scroll
            // view wake with all their references set.
            root.SetActive(false);
            ((RectTransform)root.transform).sizeDelta = new Vector2(300f, 400f);
            Console = root.AddComponent<xUnityConsole>();
            Console.detailText = xUIBehaviour.CreateChild<Text>(root, "Detail");

            var list = xUIBehaviour.CreateChild<RectTransform>(root, "List");
            list.anchorMin = list.anchorMax = new Vector2(0.5f, 0.5f);
            list.sizeDelta = new Vector2(300f, Height);
            var viewport = xUIBehaviour.CreateChild<Image>(list.gameObject, "Viewport").rectTransform;
            viewport.gameObject.AddComponent<Mask>();
            viewport.pivot = new Vector2(0f, 1f);
            HorizontalOrVerticalLayoutGroup layout = h ? xUIBehaviour.CreateChild<HorizontalLayoutGroup>(viewport.gameObject, "Content")
                : xUIBehaviour.CreateChild<VerticalLayoutGroup>(viewport.gameObject, "Content");
            // The 2 gap with a 20 row gives a pitch of 22 along the scroll axis, which the row
            // counts in the tests depend on.
            layout.spacing = 2f;
            // Rows stretch across the list but not along it, so their length along the scroll axis
            // stays at the 20 minimum.
            layout.childForceExpandWidth = !h;
            layout.childForceExpandHeight = h;
            var fitter = layout.gameObject.AddComponent<ContentSizeFitter>();
            // The content grows with its rows only along the scroll axis, which gives the scroll
            // view something to move.
            if (h) fitter.horizontalFit = ContentSizeFitter.FitMode.MinSize; else fitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
            var content = (RectTransform)layout.transform;
            // Pins the content to the viewport's top or left edge; the top-left pivot makes row
            // positions count from there.
            if (h) content.anchorMax = new Vector2(0f, 1f); else content.anchorMin = new Vector2(0f, 1f);
            content.pivot = new Vector2(0f, 1f);
            var row = xUIBehaviour.CreateChild<xConsoleViewElement>(layout.gameObject, "Row");
            if (h) row.GetComponent<LayoutElement>().minWidth = 20f; else row.GetComponent<LayoutElement>().minHeight = 20f;
            row.icon = xUIBehaviour.CreateChild<Image>(row.gameObject, "icon");
            row.message = xUIBehaviour.CreateChild<Text>(row.gameObject, "message");
            var scrollbar = xUIBehaviour.CreateChild<Scrollbar>(list.gameObject, "Scrollbar");
            scrollbar.gameObject.AddComponent<Image>();
            scrollbar.handleRect = xUIBehaviour.CreateChild<Image>(scrollbar.gameObject, "Handle").rectTransform;

            var view = list.gameObject.AddComponent<T>();
            view.viewport = viewport;
            view.content = content;
            view.horizontal = h;
            view.vertical = !h;
            if (h) view.horizontalScrollbar = scrollbar; else view.verticalScrollbar = scrollbar;
            // Waking the root runs Awake on the view last added, after viewport, content and
            // scrollbar are assigned.
            root.SetActive(true);
            return view;
        }

        // The shown rows, top to bottom.
        static List<xConsoleViewElement> Rows(ScrollRect View)
        {
            var rows = new List<xConsoleViewElement>();
            // Rows that are inactive or lack the element, such as the idle row template, are left
            // out, so only shown rows count.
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
                // A recycled row still showing an old item's text fails here.
                Assert.Equal(Rows[i].Node.Value.message, Rows[i].message.text);
                if (i > 0)
                    Assert.Same(Rows[i - 1].Node.Next, Rows[i].Node);
            }
        }

        // The row lies wholly inside the viewport.
        static bool Whole(ScrollRect View, xConsoleViewElement Row)
        {
            Rect r = Row.rectTransform.GetScreenRect(), o = View.viewport.GetScreenRect().Intersect(r);
            // Sums the width and height lost to clipping. For example, a 300x20 row with half its
            // height outside gives 10, so it is not whole.
            return System.Math.Abs(o.width - r.width) + System.Math.Abs(o.height - r.height) < 0.01f;
        }

        [Fact]
        public void ListRecyclesFewRowsOverManyItems()
        {
            EngineHost.Reset();
            var view = ConsoleScene<xConsoleView>(out _);
            var items = new List<xConsoleViewItem>();
            for (int i = 0; i < 100; i++)
            {
                items.Add(new xConsoleViewItem { message = "line " + i, stackTrace = "trace " + i });
                view.AddAfterItem(items[i]);
            }
            // Enough frames for the list to follow the newest item and settle.
            EngineHost.Step(300);

            var rows = Rows(view);
            // 200 / (20 + 2) rows fill the viewport; the list keeps up to one viewport more above it.
            Assert.InRange(rows.Count, 10, 21);
            AssertConsistent(rows);
            Assert.Equal("line 99", rows.Last().message.text);
            var scrollbar = view.transform.Find("Scrollbar").GetComponent<Scrollbar>();
            // Following the newest item leaves the scrollbar at its far end.
            Assert.InRange(scrollbar.value, 0.9f, 1f);

            view.ScrollTop();
            EngineHost.Step(60);
            rows = Rows(view);
            Assert.Equal("line 0", rows.First().message.text);
            // After ScrollTop the first row must sit wholly in view, not clipped at the top edge.
            Assert.True(Whole(view, rows[0]));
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
            // The removed item must drop out of the shown rows, and the rows on each side must
            // close the gap.
            Assert.DoesNotContain(rows, r => r.Node.Value == items[97]);
            Assert.Equal("line 99", rows.Last().message.text);

            // An item far out of view has no row, yet goes from the list.
            view.RemoveItem(items[1]);
            // Cleared away from the bottom, where rows were still to come below.
            view.ScrollTop();
            EngineHost.Step(60);
            Assert.Equal(new[] { "line 0", "line 2" }, Rows(view).Take(2).Select(r => r.message.text));
            view.Clear();
            EngineHost.Step(60);
            // Clear leaves no shown rows, and the next add must still build a row from the empty
            // state.
            Assert.Empty(Rows(view));
            view.AddAfterItem(new xConsoleViewItem { message = "after clear" });
            EngineHost.Step(60);
            Assert.Equal(new[] { "after clear" }, Rows(view).Select(r => r.message.text));
        }

        [Fact]
        public void RowsThatExactlyFillTheViewportKeepFollowing()
        {
            EngineHost.Reset();
            // Ten rows of 20 with nine gaps of 2 fill a 218 high viewport exactly.
            var view = ConsoleScene<xConsoleView>(out _, 218f);
            for (int i = 0; i < 60; i++)
                view.AddAfterItem(new xConsoleViewItem { message = "line " + i });
            EngineHost.Step(300);
            // Even with no partly shown row at the edge, the list must keep following new items to
            // the end.
            Assert.Equal("line 59", Rows(view).Last().message.text);
        }

        [Fact]
        public void HorizontalListScrollsTopAndRemovesInPlace()
        {
            EngineHost.Reset();
            var list = ConsoleScene<HList>(out _);
            for (int i = 0; i < 40; i++)
                list.AddAfterItem(new xConsoleViewItem { message = "h" + i });
            EngineHost.Step(300);
            list.ScrollTop();
            EngineHost.Step(60);
            var rows = Rows(list);
            // The first column must lie wholly inside the viewport once the horizontal list is
            // scrolled to its start.
            Assert.True(Whole(list, rows[0]));

            // Removes the third shown item; the expected order shows the columns after it move
            // back into place.
            list.RemoveItem(rows[2].Node.Value);
            EngineHost.Step(60);
            rows = Rows(list);
            AssertConsistent(rows);
            Assert.Equal(new[] { "h0", "h1", "h3" }, rows.Take(3).Select(r => r.message.text));
        }

        [Fact]
        public void ItemsPutInBesideShownRowsAppearInPlace()
        {
            EngineHost.Reset();
            var view = ConsoleScene<xConsoleView>(out _);
            for (int i = 0; i < 20; i++)
                view.AddAfterItem(new xConsoleViewItem { message = "r" + i });
            EngineHost.Step(60);
            view.ScrollTop();
            EngineHost.Step(30);
            var rows = Rows(view);
            // An insert before the first shown node must appear above it and not be lost outside
            // the view.
            view.AddBeforeItem(new xConsoleViewItem { message = "-r0" }, rows[0].Node);
            EngineHost.Step(30);
            // The nodes come from rows read before any insert; the expected order shows each new
            // item lands right beside its node.
            view.AddAfterItem(new xConsoleViewItem { message = "r1+" }, rows[1].Node);
            EngineHost.Step(30);
            view.AddBeforeItem(new xConsoleViewItem { message = "-r3" }, rows[3].Node);
            EngineHost.Step(30);
            rows = Rows(view);
            AssertConsistent(rows);
            // Each insert must appear among the shown rows at once, in list order.
            Assert.Equal(new[] { "-r0", "r0", "r1", "r1+", "r2", "-r3", "r3" }, rows.Take(7).Select(r => r.message.text));
        }

        [Fact]
        public void FrontAddsToAShortListAndAnInsertAfterTheLastRowAreShown()
        {
            EngineHost.Reset();
            var view = ConsoleScene<xConsoleView>(out _);
            foreach (var m in new[] { "e2", "e1", "e0" })
                view.AddBeforeItem(new xConsoleViewItem { message = m });
            EngineHost.Step(30);
            Assert.Equal(new[] { "e0", "e1", "e2" }, Rows(view).Select(r => r.message.text));

            EngineHost.Reset();
            view = ConsoleScene<xConsoleView>(out _);
            for (int i = 0; i < 3; i++)
                view.AddAfterItem(new xConsoleViewItem { message = "q" + i });
            // A front add after three appends must still lead the short list.
            view.AddBeforeItem(new xConsoleViewItem { message = "qf" });
            EngineHost.Step(30);
            Assert.Equal(new[] { "qf", "q0", "q1", "q2" }, Rows(view).Select(r => r.message.text));

            // The new item lies right after the last built row, so it is the next row to build.
            EngineHost.Reset();
            view = ConsoleScene<xConsoleView>(out _);
            for (int i = 0; i < 100; i++)
                view.AddAfterItem(new xConsoleViewItem { message = "p" + i });
            EngineHost.Step(60);
            view.ScrollTop();
            EngineHost.Step(30);
            view.AddAfterItem(new xConsoleViewItem { message = "x" }, Rows(view).Last().Node);
            // The list scrolls on towards later items.
            for (int i = 0; i < 30; i++)
            {
                // Moves the content up 4 per frame, 120 in all, about five and a half rows of 22,
                // bringing later items into view.
                view.content.localPosition += new Vector3(0f, 4f, 0f);
                EngineHost.Step(1);
            }
            var rows = Rows(view);
            AssertConsistent(rows);
            // The item added after the last built row must be built as the list scrolls on.
            Assert.Contains(rows, r => r.message.text == "x");
        }

        [Fact]
        public void ABurstOverTheCapShowsTheItemsKept()
        {
            EngineHost.Reset();
            var view = ConsoleScene<xConsoleView>(out _);
            for (int i = 0; i < 1005; i++)
                view.AddAfterItem(new xConsoleViewItem { message = "burst " + i });
            // 1005 items go in before any frame runs.
            EngineHost.Step(60);
            // Every row shows a kept item, and the rows fill the viewport.
            var rows = Rows(view);
            AssertConsistent(rows);
            // A node whose List is null has been taken out of the list, so no row may show a
            // dropped item.
            Assert.All(rows, r => Assert.NotNull(r.Node.List));
            Assert.True(rows.Count >= 10);
        }

        [Fact]
        public void ConsoleShowsLogLinesAndAClickShowsTheStackTrace()
        {
            EngineHost.Reset();
            var view = ConsoleScene<xConsoleView>(out var console);
            // xDebug log lines reach the console's list as rows.
            xDebug.Log("first");
            xDebug.LogWarning("second");
            xDebug.Log("third");
            EngineHost.Step(30);

            var rows = Rows(view);
            Assert.Equal(3, rows.Count);
            // Contains, not Equal, because a row's text may hold more than the logged message.
            Assert.All(rows.Zip(new[] { "first", "second", "third" }), p => Assert.Contains(p.Second, p.First.message.text));
            Assert.Equal(LogType.Warning, rows[1].Node.Value.type);

            // Disabled, the console takes no more lines; its rows still show their traces.
            console.enabled = false;
            xDebug.Log("fourth");
            EngineHost.Step(30);
            // The line logged while the console is disabled adds no row.
            Assert.Equal(3, Rows(view).Count);
            rows[1].OnPointerClick(new PointerEventData());
            // The detail text holds the stack trace, so it names the test method that logged the
            // line.
            Assert.Contains(nameof(ConsoleShowsLogLinesAndAClickShowsTheStackTrace), console.detailText.text);
            // The click also copies the detail text to the clipboard.
            Assert.Equal(console.detailText.text, GUIUtility.systemCopyBuffer);
        }
    }
}
