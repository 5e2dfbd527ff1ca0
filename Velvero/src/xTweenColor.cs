/*
 * Color tween: Play snapshots the current color through getter and stores the per-channel
 * difference to target, OnTick sets start plus that difference scaled by the eased value, and Back
 * stops the tween and restores the snapshot.
 */
using UnityEngine;

namespace Velvero
{
    public class xTweenColor : xTween
    {
        public xTween.TweenGetter<Color>    getter;
        public xTween.TweenSetter<Color>    setter;
        public Color                        target;
        public Color                        start;
        public Color                        direction;

        public override void Play()
        {
            isPlay      = true;
            time        = 0f;
            start       = getter();
            direction   = new Color(target.r - start.r, target.g - start.g, target.b - start.b, target.a - start.a);
        }

        public override void Back()
        {
            isPlay      = false;
            setter(start);
        }

        protected override void OnTick(float tweenValue)
        {
            // A zero difference (start already equal to target) skips the setter, so no write
            // happens on those ticks.
            if(!direction.Equals(new Color(0f, 0f, 0f, 0f)))
                setter(new Color(start.r + direction.r * tweenValue, start.g + direction.g * tweenValue, start.b + direction.b * tweenValue, start.a + direction.a * tweenValue));
        }
    }
}
