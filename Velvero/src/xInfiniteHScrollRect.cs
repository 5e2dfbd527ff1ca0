/*
 * Adapts the infinite scroll base to a horizontal layout by supplying the axis-specific pieces it
 * calls. Element size is the LayoutElement minimum width plus the content's HorizontalLayoutGroup
 * spacing, the x component is the scroll dimension, positions are negated x, the direction is -1,
 * and the normalized position is x only. In play mode the scrollbar is moved from the ScrollRect
 * to the base's scrollBar field, and it is put back on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velvero
{
    public abstract class xInfiniteHScrollRect<ELEMENT, ITEM> : xInfiniteScrollRect<ELEMENT, ITEM>
        where ELEMENT : xUIElement<ITEM>
    {
        protected override void Awake()
        {
            // In edit mode Awake returns before base.Awake and leaves the scrollbar assignment as
            // it is.
            if (!Application.isPlaying)
                return;

            if (horizontalScrollbar != null)
            {
                scrollBar               = horizontalScrollbar;
                horizontalScrollbar     = null;
            }
            base.Awake();
        }

        protected override void OnDestroy()
        {
            if(scrollBar != null)
                horizontalScrollbar = scrollBar;
            base.OnDestroy();
        }

        protected override float GetElementSize(ELEMENT element)
        {
            LayoutElement layoutElement = element.GetComponent<LayoutElement>();
            HorizontalLayoutGroup layoutGroup = content.GetComponent<HorizontalLayoutGroup>();
            return layoutElement.minWidth + layoutGroup.spacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.x;
        }

        protected override Vector2 ToVector(float value)
        {
            return new Vector2(-value, 0);
        }

        protected override float GetPos(RectTransform element)
        {
            return -element.localPosition.x - content.localPosition.x;
        }

        protected override int Direction()
        {
            return -1;
        }

        protected override void NormalizedPosition(float value)
        {
            normalizedPosition = new Vector2(value, 0);
        }

        protected override void OnInsertElement(ELEMENT element, ITEM item)
        {

        }
    }
}
