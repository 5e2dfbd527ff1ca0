/*
 * Tweens one float through a getter and setter. Play records the current value as start along with
 * the distance to target, each tick writes start plus that distance times the eased value, and
 * Back stops the tween and restores start.
 */
using UnityEngine;

namespace Velvero
{
    public class xTweenFloat : xTween
    {
        public xTween.TweenGetter<float>    getter;
        public xTween.TweenSetter<float>    setter;
        public float                        target;
        public float                        start;
        public float                        direction;

        public override void Play()
        {
            isPlay      = true;
            time        = 0f;
            start       = getter();
            direction   = target - start;
        }

        public override void Back()
        {
            isPlay      = false;
            setter(start);
        }

        protected override void OnTick(float tweenValue)
        {
            // A zero distance skips the setter entirely.
            if(direction != 0)
                setter(start + direction * tweenValue);
        }
    }
}
