using UnityEngine;

namespace Velvero
{
    public static class xRectTransform
    {
        /// <summary>
        /// Fills the parent: anchors (0,0)-(1,1) and no size offset.
        /// </summary>
        public static void SetFullSize(this RectTransform Transform)
        {
            Transform.anchorMin = new Vector2(0f, 0f);
            Transform.anchorMax = new Vector2(1f, 1f);
            Transform.sizeDelta = new Vector2(0f, 0f);
        }

        /// <summary>
        /// Puts the right edge at AnchorMaxX of the parent's width, e.g. 0.98.
        /// </summary>
        public static void SetRightAlign(this RectTransform Transform, float AnchorMaxX)
        {
            Transform.anchorMax = new Vector2(AnchorMaxX, Transform.anchorMax.y);
        }

        /// <summary>
        /// The UI sits on an overlay canvas, whose world units are screen pixels, so the screen
        /// rect is the world position plus the local rect (rotation and scale not applied).
        /// </summary>
        public static Rect GetScreenRect(this RectTransform Transform)
        {
            Vector3 Position = Transform.position;
            Rect Local = Transform.rect;
            return new Rect(Position.x + Local.x, Position.y + Local.y, Local.width, Local.height);
        }

        public static bool InScreenRect(this RectTransform Transform, Vector2 ScreenPos)
        {
            Rect Screen = GetScreenRect(Transform);
            return ScreenPos.x >= Screen.x && ScreenPos.x <= Screen.x + Screen.width
                && ScreenPos.y >= Screen.y && ScreenPos.y <= Screen.y + Screen.height;
        }

        /// <summary>
        /// True when Other overlaps Viewport on screen.
        /// </summary>
        public static bool InScreenRect(this RectTransform Viewport, RectTransform Other)
        {
            Rect Overlap = GetScreenRect(Viewport).Intersect(GetScreenRect(Other));
            return Overlap.width > 0f && Overlap.height > 0f;
        }
    }
}
