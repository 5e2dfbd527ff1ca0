using UnityEngine;
using UnityEngine.UI;

namespace Velvero
{
    public static class xGraphic
    {
        /// <summary>
        /// Image and Text colour tween, as xSpriteRenderer.TweenColor.
        /// </summary>
        public static void TweenColor(this Graphic Graphic, Color Target, float Duration, xTweenEase.Type Ease)
        {
            xTweenManager.I.TweenColor(Graphic, () => Graphic.color, (Color Value) => Graphic.color = Value, Ease, Target, Duration);
        }
    }
}
