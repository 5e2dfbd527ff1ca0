/*
 * Extension that tweens a SpriteRenderer's color to Target by passing xTweenManager.I lambdas that
 * read and write Renderer.color.
 */
using UnityEngine;

namespace Velvero
{
    public static class xSpriteRenderer
    {
        public static void TweenColor(this SpriteRenderer Renderer, Color Target, float Duration, xTweenEase.Type Ease)
        {
            xTweenManager.I.TweenColor(Renderer, () => Renderer.color, (Color Value) => Renderer.color = Value, Ease, Target, Duration);
        }
    }
}
