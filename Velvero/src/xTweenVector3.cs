/*
 * Tweens a Vector3 through a getter and setter. Play records start and the offset to target, each
 * tick sets start plus the offset times the eased value, and Back stops the tween and restores
 * start.
 */
using UnityEngine;

namespace Velvero
{
    public class xTweenVector3 : xTween
    {
        public xTween.TweenGetter<Vector3>  getter;
        public xTween.TweenSetter<Vector3>  setter;
        public Vector3                      target;
        public Vector3                      start;
        public Vector3                      direction;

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
            // Unity's Vector3 equality is approximate, so near-zero offsets also skip the setter.
            if(direction != Vector3.zero)
                setter(start + direction * tweenValue);
        }
    }
}
