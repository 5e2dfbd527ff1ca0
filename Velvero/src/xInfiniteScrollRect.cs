/*
 * Keeps an unbounded list of items in a linked list but builds on-screen rows for only a window of
 * them, and recycles rows as the content scrolls. Awake takes the active ELEMENT children of the
 * content as row templates and hides them. Rows are then instantiated from those templates in
 * turn. Two cursors, the head and tail nodes, name the next item to build above the first row and
 * below the last. Update builds at most one row per call, or else destroys rows that have moved a
 * viewport beyond the view, and it moves the content so the remaining rows stay still. Add and
 * remove calls move those cursors and destroy rows for Update to rebuild, while LateUpdate pins
 * the list to its end during auto-scrolling and drives and fades the scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Velvero
{
    // xInfiniteVScrollRect<CustomElement, CustomItem>

    public abstract class xInfiniteScrollRect<ELEMENT, ITEM> : ScrollRect where ELEMENT : xUIElement<ITEM>
    {
        /// <summary>
        /// Cap on the items kept: when an add goes over it, AddBeforeItem drops the last item and
        /// AddAfterItem drops the first.
        /// </summary>
        [SerializeField]
        protected int maxitemCount = 10000;

        /// <summary>
        /// Next item to build above the first row. It is null when nothing above is left to build,
        /// and NewElementAtHead moves it to Previous.
        /// </summary>
        private LinkedListNode<ITEM> currentHeadNode;
        /// <summary>
        /// Next item to build below the last row. It is null when the last item already has a row,
        /// and NewElementAtTail moves it to Next.
        /// </summary>
        private LinkedListNode<ITEM> currentTailNode;
        /// <summary>
        /// Every item, in display order; only a window of them has rows at any time.
        /// </summary>
        private LinkedList<ITEM> items = new LinkedList<ITEM>();

        /// <summary>
        /// Row templates from the content, taken in reverse of sibling order because a Stack's
        /// ToArray returns the last pushed first: children A then B give [B, A].
        /// </summary>
        private ELEMENT[] elementPrefabs;
        /// <summary>
        /// Sizes of the templates, by the same index.
        /// </summary>
        private float[] elementPrefabSizes;
        /// <summary>
        /// Template index of the first row. NewElementAtHead steps it back before building, and
        /// Update steps it forward when the first row is destroyed.
        /// </summary>
        private int prefabHeadIndex;
        /// <summary>
        /// Template index for the next row built below. NewElementAtTail builds with it and then
        /// steps it forward, so with two templates the rows alternate 0, 1, 0.
        /// </summary>
        private int prefabTailIndex;
        /// <summary>
        /// Sum of the content shifts made when rows are built or destroyed at the head. A nonzero
        /// value tells OnDrag to restart the drag from the moved content.
        /// </summary>
        private Vector2 dragOffset = Vector2.zero;

        /// <summary>
        /// Viewport extent on the scroll axis, refreshed each Update.
        /// </summary>
        protected float viewportSize;
        /// <summary>
        /// Scrollbar driven by hand from LateUpdate; the vertical subclass takes it from
        /// verticalScrollbar in Awake.
        /// </summary>
        protected UnityEngine.UI.Scrollbar scrollBar;

        /// <summary>
        /// While true, LateUpdate keeps the view at the end. Adding before an item, scrolling to
        /// the top or dragging clears it; ScrollBottom and appending at the end set it.
        /// </summary>
        private bool autoScrolling = true;

        /// <summary>
        /// Seconds without a drag or a new row before the scrollbar fades out.
        /// </summary>
        [SerializeField]
        protected float scrollbarFadeOutTime = 1f;
        [SerializeField]
        protected float scrollbarFadeInDuration = 0.3f;
        [SerializeField]
        protected float scrollbarFadeOutDuration = 0.6f;
        /// <summary>
        /// Time since the last fade-in, counted in LateUpdate.
        /// </summary>
        private float scrollbarFadeOutTimer;
        /// <summary>
        /// Set once the fade-out tween starts; the next fade-in clears it and tweens the scrollbar
        /// back.
        /// </summary>
        private bool IsScrollbarFadeOut;

        /// <summary>
        /// Pending index search started by GetFirstContentIndex. While it is set no new search
        /// starts, and OnUpdateScrollBar clears it.
        /// </summary>
        private Coroutine coGetFirstContentIndex;

        /// <summary>
        /// Row extent on the scroll axis. Every build and recycle step moves the content or adds up
        /// sizes by this amount.
        /// </summary>
        protected abstract float GetElementSize(ELEMENT element);
        /// <summary>
        /// Picks the scroll-axis component of a vector.
        /// </summary>
        protected abstract float GetDimension(Vector2 vector);
        /// <summary>
        /// Builds a vector with value on the scroll axis and zero on the other.
        /// </summary>
        protected abstract Vector2 ToVector(float value);
        /// <summary>
        /// Row position in viewport space along the axis. Update and DestroyFrom compare these
        /// values the same way for both directions.
        /// </summary>
        protected abstract float GetPos(RectTransform element);
        /// <summary>
        /// 1 for a vertical list and -1 for a horizontal one, as Reset reads it; it also signs the
        /// content's local offset in Update and GetFirstContentIndex.
        /// </summary>
        protected abstract int Direction();
        /// <summary>
        /// Sets the scroll position, where 0 is the start of the list and 1 is its end.
        /// </summary>
        protected abstract void NormalizedPosition(float value);
        /// <summary>
        /// Runs on each new row before its node is set; the vertical subclass does nothing here.
        /// </summary>
        protected abstract void OnInsertElement(ELEMENT element, ITEM item);

        /// <summary>
        /// Editor setup, run by Unity when the component is added or reset. It deletes all children
        /// and builds a masked viewport, a layout-group content sized by a ContentSizeFitter, two
        /// sample rows and a thin scrollbar, all laid out for the axis that Direction reports.
        /// </summary>
        protected override void Reset()
        {
            while (transform.childCount > 0)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }

            int direction = Direction();

            enabled = true;
            gameObject.name = GetType().Name;
            vertical = (direction == 1);
            horizontal = (direction == -1);

            Image imageViewport = xUIBehaviour.CreateChild<Image>(gameObject, "Viewport");
            imageViewport.color = new Color(0.4f, 0.3f, 0.2f);
            // The Mask clips rows outside the viewport.
            imageViewport.gameObject.AddComponent<Mask>();
            viewport = imageViewport.rectTransform;

            GameObject goContent = null;
            if (direction == 1)
            {
                VerticalLayoutGroup verticalLayoutGroup = xUIBehaviour.CreateChild<VerticalLayoutGroup>(viewport.gameObject, "Conent");
                goContent = verticalLayoutGroup.gameObject;
                content = verticalLayoutGroup.transform as RectTransform;

                verticalLayoutGroup.childForceExpandWidth = true;
                verticalLayoutGroup.childForceExpandHeight = false;
                verticalLayoutGroup.spacing = 2f;
                verticalLayoutGroup.padding.left = 2;
                verticalLayoutGroup.padding.right = 2;
                verticalLayoutGroup.padding.top = 2;
                verticalLayoutGroup.padding.bottom = 2;

                ContentSizeFitter contentSizeFitter = goContent.AddComponent<ContentSizeFitter>();
                // MinSize lets the content grow with each row built; Update reads the result back
                // as content.rect.size.
                contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
            }
            else
            {
                HorizontalLayoutGroup horizontalLayoutGroup = xUIBehaviour.CreateChild<HorizontalLayoutGroup>(viewport.gameObject, "Conent");
                goContent = horizontalLayoutGroup.gameObject;
                content = horizontalLayoutGroup.transform as RectTransform;

                horizontalLayoutGroup.childForceExpandWidth = false;
                horizontalLayoutGroup.childForceExpandHeight = true;
                horizontalLayoutGroup.spacing = 2f;
                horizontalLayoutGroup.padding.left = 2;
                horizontalLayoutGroup.padding.right = 2;
                horizontalLayoutGroup.padding.top = 2;
                horizontalLayoutGroup.padding.bottom = 2;

                ContentSizeFitter contentSizeFitter = goContent.AddComponent<ContentSizeFitter>();
                contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
            }

            // The two sample rows become the templates that Awake picks up, with alternating
            // colours.
            int itemCount = 2;

            for (int i = 0; i < itemCount; i++)
            {
                ELEMENT element = xUIBehaviour.CreateChild<ELEMENT>(goContent, "Item " + (i + 1));
                GameObject goItem = element.gameObject;

                Image imageItem = goItem.AddComponent<Image>();
                imageItem.type = Image.Type.Sliced;
                imageItem.color = i % 2 == 0 ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : new Color(0.3f, 0.3f, 0.3f, 0.5f);

                RectTransform rt = imageItem.rectTransform;
                LayoutElement layoutElement = goItem.GetComponent<LayoutElement>();
                if (layoutElement == null)
                {
                    layoutElement = goItem.AddComponent<LayoutElement>();
                }
                if (direction == 1)
                {
                    layoutElement.minHeight = rt.rect.height / itemCount * 0.5f;
                }
                else
                {
                    layoutElement.minWidth = rt.rect.width / itemCount * 0.5f;
                }

                // Collects the non-public instance fields declared on the row type and its bases,
                // stopping before xUIElement<ITEM>, so that class's own fields are left out.
                List<FieldInfo> fields = new List<FieldInfo>();
                for (Type type = element.GetType(); type != null && type != typeof(xUIElement<ITEM>); type = type.BaseType)
                {
                    fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic));
                }

                {
                    int j = 0;

                    foreach (var field in fields)
                    {
                        RectTransform rtElement = xUIBehaviour.CreateChild<RectTransform>(goItem, field.Name);
                        GameObject goElement = rtElement.gameObject;

                        // Fields split the row evenly. With 3 fields in a vertical list, each gets
                        // a third of the width: anchors 0 to 1/3, 1/3 to 2/3 and 2/3 to 1. A
                        // horizontal list stacks them from the top instead.
                        float size = 1f / fields.Count;

                        if (direction == 1)
                        {
                            rtElement.anchorMin = new Vector2(size * (j + 0), 0f);
                            rtElement.anchorMax = new Vector2(size * (j + 1), 1f);
                        }
                        else
                        {
                            rtElement.anchorMin = new Vector2(0f, 1f - size * (j + 1));
                            rtElement.anchorMax = new Vector2(1f, 1f - size * (j + 0));
                        }

                        Color color = j % 2 == 0 ? new Color(1f, 1f, 1f, 1f) : new Color(0.8f, 0.8f, 0.8f, 1f);

                        // Image and Text fields get a component assigned through reflection; a
                        // field of any other type gets only an empty child.
                        if (field.FieldType == typeof(Image))
                        {
                            Image imageElement = goElement.AddComponent<Image>();
                            imageElement.type = Image.Type.Sliced;
                            imageElement.color = color;
                            field.SetValue(element, imageElement);

                            // Keeps the image square, fitted inside its slot.
                            AspectRatioFitter aspectRatioFitter = goElement.AddComponent<AspectRatioFitter>();
                            aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                            aspectRatioFitter.aspectRatio = 1f;
                        }
                        else if (field.FieldType == typeof(Text))
                        {
                            Text textElement = goElement.AddComponent<Text>();
                            textElement.text = string.Format("{0} {1:d2}", field.Name, i);
                            textElement.fontSize = 14;
                            textElement.alignment = TextAnchor.UpperLeft;
                            textElement.color = color;
                            field.SetValue(element, textElement);
                        }

                        j++;
                    }
                }
            }

            GameObject goscrollBar = null;
            {
                goscrollBar = new GameObject("Scrollbar", new Type[] { typeof(RectTransform) });
                goscrollBar.transform.SetParent(transform, false);

                RectTransform rect = goscrollBar.transform as RectTransform;
                rect.sizeDelta = new Vector2(0f, 0f);
                // A strip along the right 1% for a vertical list, or the bottom 1% for a
                // horizontal one.
                rect.anchorMin = (direction == 1) ? new Vector2(0.99f, 0f) : new Vector2(0f, 0f);
                rect.anchorMax = (direction == 1) ? new Vector2(1f, 1f) : new Vector2(1f, 0.01f);
                rect.pivot = new Vector2(0.5f, 0.5f);

                Image image = goscrollBar.AddComponent<Image>();
                image.type = Image.Type.Sliced;
                image.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

                scrollBar = goscrollBar.AddComponent<UnityEngine.UI.Scrollbar>();
                scrollBar.SetDirection(direction == 1 ?
                    UnityEngine.UI.Scrollbar.Direction.TopToBottom :
                    UnityEngine.UI.Scrollbar.Direction.LeftToRight, true);

                scrollBar.navigation = Navigation.defaultNavigation;
                // Not interactable: LateUpdate sets its value and size.
                scrollBar.interactable = false;
                scrollBar.transition = Selectable.Transition.None;

                // Stored on the ScrollRect; xInfiniteVScrollRect.Awake moves it into scrollBar at
                // play time and clears this field.
                if (direction == 1)
                {
                    verticalScrollbar = scrollBar;
                }
                else
                {
                    horizontalScrollbar = scrollBar;
                }
            }

            {
                GameObject child = xUIBehaviour.CreateChild<RectTransform>(goscrollBar, "Sliding Area").gameObject;
                scrollBar.handleRect = xUIBehaviour.CreateChild<RectTransform>(child, "Handle");
                Image image = scrollBar.handleRect.gameObject.AddComponent<Image>();
                image.type = Image.Type.Sliced;
                image.color = new Color(1f, 1f, 1f, 0.8f);
            }

            gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
        }

        /// <summary>
        /// Runs only in play mode. It records the viewport size, turns every active content child
        /// carrying ELEMENT into a hidden template, then builds the rows at the end of the list
        /// through ScrollBottom. Without a viewport it logs an error and stops, leaving no
        /// templates.
        /// </summary>
        protected override void Awake()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            base.Awake();

            if (viewport == null)
            {
                xDebug.LogError("viewport==null");
                return;
            }

            viewportSize = GetDimension(viewport.rect.size);

            Stack<ELEMENT> prefabStack = new Stack<ELEMENT>();
            Stack<float> sizeStack = new Stack<float>();

            foreach (RectTransform rt in content)
            {
                if (rt.gameObject.activeSelf)
                {
                    ELEMENT element = rt.GetComponent<ELEMENT>();
                    if (element != null)
                    {
                        prefabStack.Push(element);
                        sizeStack.Push(GetElementSize(element));
                        // Hidden, so it stays a template: GetComponentsInChildren without
                        // includeInactive skips inactive objects, so the destroy loops here leave
                        // it alone.
                        rt.gameObject.SetActive(false);
                    }
                }
            }

            elementPrefabs = prefabStack.ToArray();
            elementPrefabSizes = sizeStack.ToArray();

            ScrollBottom();
        }

        /// <summary>
        /// Inserts item first, or just before beforeNode, and turns auto-scrolling off. With no
        /// beforeNode and no head cursor, everything above has already been built, so the new first
        /// item becomes the head to build. With a beforeNode, RebuildFrom receives the new node,
        /// which now sits before beforeNode.
        /// </summary>
        public void AddBeforeItem(ITEM item, LinkedListNode<ITEM> beforeNode = null)
        {
            autoScrolling = false;

            if (beforeNode == null)
            {
                items.AddFirst(item);
            }
            else
            {
                items.AddBefore(beforeNode, item);
                RebuildFrom(beforeNode.Previous);
            }

            if (currentHeadNode == null && beforeNode == null)
            {
                currentHeadNode = items.First;
            }

            // RemoveNode moves any cursor off the dropped item.
            if (items.Count > maxitemCount)
            {
                RemoveNode(items.Last);
            }
        }

        /// <summary>
        /// Appends item, or inserts it right after afterNode and rebuilds the rows from there. A
        /// null tail means the last row is built, so the new last item becomes next to build. When
        /// the tail points at the last item, auto-scrolling turns on so the view follows.
        /// </summary>
        public void AddAfterItem(ITEM item, LinkedListNode<ITEM> afterNode = null)
        {
            if (afterNode == null)
            {
                items.AddLast(item);
            }
            else
            {
                items.AddAfter(afterNode, item);
                RebuildFrom(afterNode.Next);
            }

            if (items.Count > maxitemCount)
            {
                RemoveNode(items.First);
            }

            if (currentTailNode == null)
            {
                currentTailNode = items.Last;
            }

            if (currentTailNode == items.Last && viewport != null)
            {
                autoScrolling = true;
            }
        }

        /// <summary>
        /// Destroys the shown rows and rebuilds from the first item downward until their sizes add
        /// up to the viewport's size, leaving nothing to build above.
        /// </summary>
        public void ScrollTop()
        {
            autoScrolling = false;

            {
                ELEMENT[] elements = GetComponentsInChildren<ELEMENT>();
                foreach (ELEMENT element in elements)
                {
                    Destroy(element.gameObject);
                }
            }

            currentHeadNode = null;
            currentTailNode = items.First;
            // The content goes back to its start, where the first row is built.
            NormalizedPosition(0f);

            // Stops early when the tail runs out, so a short list leaves part of the viewport
            // empty.
            float size = 0f;
            while (size < GetDimension(viewport.rect.size))
            {
                ELEMENT newElement = NewElementAtTail();
                if (newElement == null)
                {
                    break;
                }
                size += GetElementSize(newElement);
            }
        }

        /// <summary>
        /// Mirror of ScrollTop, working from the last item upward. Each head row moves the content
        /// by its size, so the last row stays in place. It ends with auto-scrolling on, which
        /// LateUpdate uses to pin the view to the end.
        /// </summary>
        public void ScrollBottom()
        {
            autoScrolling = false;

            {
                ELEMENT[] elements = GetComponentsInChildren<ELEMENT>();
                foreach (ELEMENT element in elements)
                {
                    Destroy(element.gameObject);
                }
            }

            currentTailNode = null;
            currentHeadNode = items.Last;

            float size = 0f;
            while (size < GetDimension(viewport.rect.size))
            {
                ELEMENT newElement = NewElementAtHead();
                if (newElement == null)
                {
                    break;
                }
                size += GetElementSize(newElement);
            }

            autoScrolling = true;
        }

        /// <summary>
        /// element 을 포함해서 자식이 모두 지워집니다
        /// </summary>
        public void RemoveElement(ELEMENT element)
        {
            if (element == null)
            {
                return;
            }

            // The tail moves to the item after the removed one and takes the removed row's
            // template index, so the rebuilt rows keep the same template order. Example: rows for
            // items 4, 5 and 6 use templates 0, 1 and 0. Removing 5 destroys the rows for 5 and 6,
            // and the rebuilt row for 6 uses template 1.
            if (element.Node != null)
            {
                currentTailNode = element.Node.Next;
                prefabTailIndex = element.prefabIndex;
            }

            if (element.Node != null)
            {
                items.Remove(element.Node);
            }

            DestroyFrom(element);
        }

        /// <summary>
        /// The row and every row after it are destroyed, for Update to build again from the tail
        /// cursor.
        /// </summary>
        private void DestroyFrom(ELEMENT element)
        {
            // Destroy takes effect after the current update, so the removed rows remain children
            // until then.
            float position = GetPos(element.rectTransform);

            ELEMENT[] elements = GetComponentsInChildren<ELEMENT>();
            foreach (ELEMENT element_ in elements)
            {
                float position_ = GetPos(element_.rectTransform);

                // GetPos is already sign-flipped for the horizontal list, so one comparison
                // serves both directions.
                if (position >= position_)
                {
                    Destroy(element_.gameObject);
                }
            }
        }

        /// <summary>
        /// After node was put in: the row of the item after it, and every row after that, are
        /// built again from node, as RemoveElement does, without removing anything. When the item
        /// after it has no row yet but is the next to build, node is built before it.
        /// </summary>
        private void RebuildFrom(LinkedListNode<ITEM> node)
        {
            foreach (ELEMENT element in GetComponentsInChildren<ELEMENT>())
            {
                if (element.Node == node.Next)
                {
                    // Example: rows show items 3, 4 and 5, and a new node goes in before 4. The
                    // rows for 4 and 5 are destroyed, and rows are then built for the new node, 4
                    // and 5 in turn.
                    currentTailNode = node;
                    prefabTailIndex = element.prefabIndex;
                    DestroyFrom(element);
                    return;
                }
            }

            if (currentTailNode == node.Next)
            {
                currentTailNode = node;
            }
        }

        /// <summary>
        /// Drops node from the items. A cursor on it moves on past it, so no row is built for it.
        /// </summary>
        private void RemoveNode(LinkedListNode<ITEM> node)
        {
            // The head builds upward, so it steps to Previous; the tail builds downward, so it
            // steps to Next.
            if (currentHeadNode == node)
            {
                currentHeadNode = node.Previous;
            }
            if (currentTailNode == node)
            {
                currentTailNode = node.Next;
            }
            items.Remove(node);
        }

        /// <summary>
        /// Looks up the shown row and the first node whose value equals item. When a row shows the
        /// item, RemoveElement removes the node and rebuilds the rows. When there is neither a row
        /// nor a node, nothing happens, because RemoveElement returns on null.
        /// </summary>
        public void RemoveItem(ITEM item)
        {
            ELEMENT element = GetElement(item);
            LinkedListNode<ITEM> node = items.Find(item);
            // An item out of view has no row, so it goes from the items alone.
            if (element == null && node != null)
            {
                RemoveNode(node);
            }
            RemoveElement(element);
        }

        /// <summary>
        /// Linear search of the active rows by Equals on their node values. It returns null for a
        /// null item or for an item with no row; only the built window has rows.
        /// </summary>
        public ELEMENT GetElement(ITEM item)
        {
            if (item != null)
            {
                ELEMENT[] elements = GetComponentsInChildren<ELEMENT>();
                foreach (ELEMENT element in elements)
                {
                    LinkedListNode<ITEM> node = element.Node;
                    if (node != null)
                    {
                        if (node.Value.Equals(item))
                        {
                            return element;
                        }
                    }
                }
            }
            return default(ELEMENT);
        }

        /// <summary>
        /// Empties the list and both cursors, so nothing is built until an add sets a cursor again.
        /// The activeSelf check destroys only the rows and keeps the hidden templates.
        /// </summary>
        public void Clear()
        {
            items.Clear();
            currentHeadNode = currentTailNode = null;

            ELEMENT[] elements = GetComponentsInChildren<ELEMENT>();
            foreach (ELEMENT element in elements)
            {
                if (element.gameObject.activeSelf)
                {
                    Destroy(element.gameObject);
                }
            }
        }

        /// <summary>
        /// Gives the list indices of the first and last rows that InScreenRect finds inside the
        /// viewport, scanning in sibling order, which is list order. Returns false, with both
        /// indices 0, when no row is visible.
        /// </summary>
        protected bool GetVisibleItemIndex(ref int first, ref int last)
        {
            first = 0;
            last = 0;

            LinkedListNode<ITEM> nodeFirst = null;
            LinkedListNode<ITEM> nodeLast = null;

            foreach (RectTransform rt in content)
            {
                if (rt.gameObject.activeSelf)
                {
                    ELEMENT element = rt.GetComponent<ELEMENT>();
                    if (element != null && viewport.InScreenRect(rt))
                    {
                        if (nodeFirst == null)
                        {
                            nodeFirst = element.Node;
                        }
                        nodeLast = element.Node;
                    }
                }
            }

            if (nodeFirst == null)
            {
                return false;
            }

            // The last index is counted by walking forward from the first visible node. If the
            // first visible item is at index 7 and the last is two nodes on, last is 9.
            first = items.IndexOf(nodeFirst);
            last = first;

            while (nodeFirst != null)
            {
                if (nodeFirst == nodeLast)
                {
                    break;
                }
                nodeFirst = nodeFirst.Next;
                last++;
            }

            return true;
        }

        /// <summary>
        /// Reports the list index of the first built row, together with the content offset and
        /// size. Those two values are read now, before the search runs. The index search runs as a
        /// coroutine through CoIndexOf, and calls made while one is pending do nothing.
        /// </summary>
        protected void GetFirstContentIndex(Action<int, float, float> resultAction)
        {
            LinkedListNode<ITEM> nodeFirst = null;

            foreach (RectTransform rt in content)
            {
                if (rt.gameObject.activeSelf)
                {
                    ELEMENT element = rt.GetComponent<ELEMENT>();
                    if (element != null && nodeFirst == null)
                    {
                        nodeFirst = element.Node;
                        break;
                    }
                }
            }

            float contentPos = GetDimension(content.localPosition) * Direction();
            float contentSize = GetDimension(content.rect.size);

            // No built row: the index is -1 and no search starts.
            if (nodeFirst == null)
            {
                resultAction(-1, contentPos, contentSize);
                return;
            }

            if (coGetFirstContentIndex == null)
            {
                coGetFirstContentIndex = StartCoroutine(items.CoIndexOf(nodeFirst, (int firstIndex) =>
                {
                    resultAction(firstIndex, contentPos, contentSize);
                }, 100));
            }
        }

        /// <summary>
        /// Length of the first index items, taking item k to use template k modulo the template
        /// count: whole cycles of all template sizes, plus the leftover templates counted from 0.
        /// With sizes 30 and 50 and index 5, two cycles give 160 and template 0 adds 30, for 190.
        /// Needs at least one template, since index is divided by the template count.
        /// </summary>
        protected float GetContentSize(int index)
        {
            int i = 0;

            float size = 0f;
            int length = elementPrefabSizes.Length;

            for (i = 0; i < length; i++)
            {
                size += elementPrefabSizes[i];
            }

            int cycles = index / length;
            float totalSize = size * cycles;

            i = 0;
            int itemIndex = cycles * length;

            while (itemIndex < index)
            {
                totalSize += elementPrefabSizes[i];
                itemIndex++;
                i++;
            }

            return totalSize;
        }

        /// <summary>
        /// Each frame either builds one row at whichever end needs it, or recycles rows that have
        /// moved past the view.
        /// </summary>
        protected virtual void Update()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            if (viewport == null)
            {
                return;
            }

            viewportSize = GetDimension(viewport.rect.size);

            // Scroll distance of the content, signed by Direction.
            float contentPosition = GetDimension(content.localPosition) * Direction();

            // When no more than a viewport of content lies past the view, a tail row is built and
            // the frame ends. If no tail item is left, the head check runs instead.
            if (GetDimension(content.rect.size) - contentPosition <= viewportSize && NewElementAtTail() != null)
            {
                return;
            }
            // Less than half a viewport scrolled from the start: a head row is built above, and
            // NewElementAtHead moves the content so the view stays on the same rows.
            if (contentPosition < viewportSize * 0.5f)
            {
                NewElementAtHead();
                return;
            }

            foreach (RectTransform rt in content)
            {
                if (rt.gameObject.activeSelf)
                {
                    ELEMENT element = rt.GetComponent<ELEMENT>();
                    if (element == null)
                    {
                        continue;
                    }

                    float position = GetPos(rt);
                    float size = GetElementSize(element);

                    // The row lies more than a viewport toward the start. It is destroyed, the
                    // content moves back by its size so the other rows stay put, and the head
                    // cursor and template index move forward to this row's item. A null head means
                    // the first item was built, so the head becomes that first item.
                    if (position > viewportSize)
                    {
                        Vector2 vector = ToVector(size);

                        Destroy(rt.gameObject);

                        content.localPosition -= (Vector3)vector;

                        dragOffset -= vector;
                        AddPrefabsIndex(ref prefabHeadIndex);

                        if (currentHeadNode == null)
                        {
                            currentHeadNode = items.First;
                        }
                        else
                        {
                            currentHeadNode = currentHeadNode.Next;
                        }
                    }
                    else if (position < -(viewportSize + size))
                    {
                        // A row lying more than a viewport plus its own size past the end is
                        // destroyed. The tail cursor and template index step back to its item; a
                        // null tail means it was the last item.
                        Destroy(rt.gameObject);
                        SubPrefabsIndex(ref prefabTailIndex);

                        if (currentTailNode == null)
                        {
                            currentTailNode = items.Last;
                        }
                        else
                        {
                            currentTailNode = currentTailNode.Previous;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pins the view to the end while auto-scrolling, then refreshes and fades the scrollbar
        /// before ScrollRect's own LateUpdate runs.
        /// </summary>
        protected override void LateUpdate()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            if (autoScrolling)
            {
                if (currentTailNode == null)
                {
                    NormalizedPosition(1f);
                }
                else
                {
                    // While rows are still to be built at the tail, the position goes a little
                    // past the end. That keeps Update's remaining-content check true, so the
                    // remaining rows keep being built.
                    NormalizedPosition(1.01f);
                }
            }

            if (scrollBar != null)
            {
                GetFirstContentIndex(OnUpdateScrollBar);
            }

            FadeOutScrollBar();

            base.LateUpdate();
        }

        /// <summary>
        /// Turns the first built row's index into the scrollbar's value and handle size. An index
        /// of -1, meaning no rows, gives a full handle at 0.
        /// </summary>
        private void OnUpdateScrollBar(int firstIndex, float contentPos, float contentSize)
        {
            Rect vs;
            Rect cs;
            if (firstIndex == -1)
            {
                scrollBar.value = 0f;
                scrollBar.size = 1f;
            }
            else
            {
                // The value is the scrolled length over the list's length less one viewport; the
                // scrolled length is the content offset plus the length of every item before the
                // first built row. With 10 items of 40, a 200 viewport, the first built row at
                // index 3 and the content 20 in: (120 + 20) / (400 - 200) = 0.7.
                scrollBar.value = (GetContentSize(firstIndex) + contentPos) / (GetContentSize(items.Count) - viewportSize);
                // Content no longer than the viewport fits whole, so the handle fills the bar.
                if (contentSize <= viewportSize)
                {
                    scrollBar.size = 1f;
                }
                else
                {
                    cs = content.GetScreenRect();

                    vs = viewport.GetScreenRect();

                    Rect visibleRect = vs.Intersect(cs);

                    DrawDebugBox(visibleRect, Color.yellow);

                    // This comes to the visible rect's extent on the axis.
                    float visibleSize = GetDimension(vs.size - (vs.size - visibleRect.size));

                    // The handle size is the visible share of the whole list, and the check below
                    // keeps it from going below a tenth.
                    float handleSize = visibleSize / GetContentSize(items.Count);
                    scrollBar.size = handleSize;

                    float MIN_HANDLE_SIZE = 0.1f;
                    if (scrollBar.size < MIN_HANDLE_SIZE)
                    {
                        scrollBar.size = MIN_HANDLE_SIZE;
                    }
                }
            }

            // Clearing the handle lets the next LateUpdate start a new search.
            coGetFirstContentIndex = null;
        }

        /// <summary>
        /// Empty; calls to it do nothing.
        /// </summary>
        protected void DrawDebugBox(Rect screenRect, Color color)
        {

        }

        /// <summary>
        /// A user drag stops auto-scrolling and restarts the offset count from zero.
        /// </summary>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            autoScrolling = false;
            dragOffset = Vector2.zero;
            base.OnBeginDrag(eventData);
        }

        /// <summary>
        /// If rows were built or destroyed at the head during the drag, the content has moved under
        /// the pointer. Ending and restarting the drag makes the moved content the new drag start,
        /// so it does not jump back. The offset is zeroed again afterwards.
        /// </summary>
        public override void OnDrag(PointerEventData eventData)
        {
            if (dragOffset != Vector2.zero)
            {
                OnEndDrag(eventData);
                OnBeginDrag(eventData);
                dragOffset = Vector2.zero;
            }

            FadeInScrollBar();

            base.OnDrag(eventData);
        }

        /// <summary>
        /// Resets the fade-out timer. If the bar had faded out, its track and handle images restart
        /// from near-zero alpha and tween to full over scrollbarFadeInDuration. Called on every
        /// drag frame and for every row built.
        /// </summary>
        private void FadeInScrollBar()
        {
            if (scrollBar == null)
            {
                return;
            }

            scrollbarFadeOutTimer = 0;

            if (IsScrollbarFadeOut)
            {
                IsScrollbarFadeOut = false;

                Image image = scrollBar.GetComponent<Image>();
                if (image != null)
                {
                    image.color = new Color(image.color.r, image.color.g, image.color.b, 0.001f);
                    image.TweenColor(new Color(image.color.r, image.color.g, image.color.b, 1f), scrollbarFadeInDuration, xTweenEase.Type.InQuad);
                }

                image = scrollBar.handleRect.GetComponent<Image>();
                if (image != null)
                {
                    image.color = new Color(image.color.r, image.color.g, image.color.b, 0.001f);
                    image.TweenColor(new Color(image.color.r, image.color.g, image.color.b, 1f), scrollbarFadeInDuration, xTweenEase.Type.InQuad);
                }
            }
        }

        /// <summary>
        /// Called from each LateUpdate. Once scrollbarFadeOutTime passes with no fade-in, both
        /// images tween to alpha 0 over scrollbarFadeOutDuration, and the flag stops the timer
        /// until the next fade-in.
        /// </summary>
        private void FadeOutScrollBar()
        {
            if (scrollBar == null)
            {
                return;
            }

            if (!IsScrollbarFadeOut)
            {
                scrollbarFadeOutTimer += Time.deltaTime;

                if (scrollbarFadeOutTimer >= scrollbarFadeOutTime)
                {
                    scrollbarFadeOutTimer = 0;
                    IsScrollbarFadeOut = true;

                    Image image = scrollBar.GetComponent<Image>();
                    if (image != null)
                    {
                        image.TweenColor(new Color(image.color.r, image.color.g, image.color.b, 0f), scrollbarFadeOutDuration, xTweenEase.Type.InQuad);
                    }

                    image = scrollBar.handleRect.GetComponent<Image>();
                    if (image != null)
                    {
                        image.TweenColor(new Color(image.color.r, image.color.g, image.color.b, 0f), scrollbarFadeOutDuration, xTweenEase.Type.InQuad);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a row for the head item above the first row, or returns null when the head is
        /// null. The template index steps back first, so template order runs backward toward the
        /// start. The content moves by the row's size, so the existing rows keep their place on
        /// screen.
        /// </summary>
        private ELEMENT NewElementAtHead()
        {
            if (currentHeadNode == null)
            {
                return default(ELEMENT);
            }

            SubPrefabsIndex(ref prefabHeadIndex);

            ELEMENT element = InstantiateNextElement(prefabHeadIndex, currentHeadNode);

            element.transform.SetAsFirstSibling();
            content.localPosition += (Vector3)ToVector(GetElementSize(element));

            dragOffset += ToVector(GetElementSize(element));

            currentHeadNode = currentHeadNode.Previous;

            return element;
        }

        /// <summary>
        /// Builds a row for the tail item below the last row using the current tail template, then
        /// advances the index and the cursor. Returns null when nothing is left below.
        /// </summary>
        private ELEMENT NewElementAtTail()
        {
            if (currentTailNode == null)
            {
                return default(ELEMENT);
            }

            ELEMENT element = InstantiateNextElement(prefabTailIndex, currentTailNode);

            AddPrefabsIndex(ref prefabTailIndex);

            currentTailNode = currentTailNode.Next;

            return element;
        }

        /// <summary>
        /// Clones template prefabIndex under the content, shows it, runs OnInsertElement, and
        /// passes the row its node and template index through SeItem. Each row built also brings
        /// the scrollbar back.
        /// </summary>
        private ELEMENT InstantiateNextElement(int prefabIndex, LinkedListNode<ITEM> node)
        {
            ELEMENT element = Instantiate(elementPrefabs[prefabIndex]);
            element.transform.SetParent(content.transform, false);
            element.gameObject.SetActive(true);

            OnInsertElement(element, node.Value);

            element.SeItem(node, prefabIndex);

            FadeInScrollBar();

            return element;
        }

        /// <summary>
        /// Wraps the template index forward: with 3 templates, 2 goes to 0.
        /// </summary>
        private void AddPrefabsIndex(ref int index)
        {
            index++;
            if (index == elementPrefabs.Length)
            {
                index = 0;
            }
        }

        /// <summary>
        /// Wraps the template index backward: 0 goes to the last template.
        /// </summary>
        private void SubPrefabsIndex(ref int index)
        {
            index--;
            if (index == -1)
            {
                index = elementPrefabs.Length - 1;
            }
        }
    }

    /// <summary>
    /// Vertical version: row sizes come from each row's LayoutElement min height plus the content's
    /// VerticalLayoutGroup spacing, the axis is y, and position 0 is the top.
    /// </summary>
    public abstract class xInfiniteVScrollRect<ELEMENT, ITEM> : xInfiniteScrollRect<ELEMENT, ITEM> where ELEMENT : xUIElement<ITEM>
    {
        /// <summary>
        /// Moves the scrollbar set in Reset from verticalScrollbar into scrollBar and clears
        /// ScrollRect's field, leaving LateUpdate to set its value and size. In edit mode nothing
        /// changes.
        /// </summary>
        protected override void Awake()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            if (verticalScrollbar != null)
            {
                scrollBar = verticalScrollbar;
                verticalScrollbar = null;
            }

            base.Awake();
        }

        /// <summary>
        /// Puts the scrollbar back on verticalScrollbar before ScrollRect's own teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            if (scrollBar != null)
            {
                verticalScrollbar = scrollBar;
            }

            base.OnDestroy();
        }

        protected override float GetElementSize(ELEMENT element)
        {
            // Needs a LayoutElement on the row and a VerticalLayoutGroup on the content. A min
            // height of 40 with spacing 2 counts as 42.
            return element.GetComponent<LayoutElement>().minHeight + content.GetComponent<VerticalLayoutGroup>().spacing;
        }
        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }
        protected override Vector2 ToVector(float value)
        {
            return new Vector2(0, value);
        }
        protected override float GetPos(RectTransform element)
        {
            // The row's local y in the content plus the content's local y, which is the row's y in
            // the viewport's space.
            return element.localPosition.y + content.localPosition.y;
        }
        protected override int Direction()
        {
            return 1;
        }
        protected override void NormalizedPosition(float value)
        {
            // ScrollRect's 1 is the top, so the value is flipped: 0 shows the first row and 1
            // shows the last.
            normalizedPosition = new Vector2(0, 1f - value);
        }
        protected override void OnInsertElement(ELEMENT element, ITEM item)
        {

        }
    }
}
