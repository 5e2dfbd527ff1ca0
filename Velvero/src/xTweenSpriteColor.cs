/*
 * On Start, launches a color tween on each sprite renderer over duration with the chosen easing.
 * Depending on valueType, the target is either the fixed targetColor or each renderer's current
 * color shifted by targetRelativeColor.
 */
using UnityEngine;

namespace Velvero
{
    public class xTweenSpriteColor : xMonoBehaviour
    {
        public Color         targetColor         = Color.black;
        [Tooltip("절대값일때 목표값\nx:red,y:green,z:blue,w:alpha")]
        public Vector4       targetRelativeColor = Vector4.zero;

        public float         duration            = 1f;
        public xTweenEase.Type easeType             = xTweenEase.Type.Linear;

        public SpriteRenderer[] renderers;
        public xValueType       valueType;

        void Start()
        {
            // An unset or empty renderer list falls back to every SpriteRenderer on this object
            // and its children.
            if (renderers == null || renderers.Length == 0)
                renderers = GetComponentsInChildren<SpriteRenderer>();

            if(renderers != null)
            {
                for (int i = 0, iend = renderers.Length; i < iend; ++i)
                {
                    var renderer = renderers[i];
                    // Null entries in an assigned list are skipped.
                    if (renderer != null)
                    {
                        switch (valueType)
                        {
                        case xValueType.absolute:
                            xSpriteRenderer.TweenColor(renderer, targetColor, duration, easeType);
                            break;
                        case xValueType.relative:
                            // Each channel is clamped to 0..1 after its offset, so red 0.8 with an
                            // offset of 0.5 targets 1, and a negative offset cannot go below 0.
                            Color color = renderer.color;
                            color.r += targetRelativeColor.x; color.r = Mathf.Clamp01(color.r);
                            color.g += targetRelativeColor.y; color.g = Mathf.Clamp01(color.g);
                            color.b += targetRelativeColor.z; color.b = Mathf.Clamp01(color.b);
                            color.a += targetRelativeColor.w; color.a = Mathf.Clamp01(color.a);
                            xSpriteRenderer.TweenColor(renderer, color, duration, easeType);
                            break;
                        // Any other valueType starts no tween.
                        default: break;
                        }
                    }
                }
            }
        }
    }
}
