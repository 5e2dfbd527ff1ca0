/*
 * Base for frame-driven tweens: while isPlay is set, Update adds each frame's delta to time, eases
 * it through xTweenEase.Evaluate and hands the result to the subclass's OnTick, then clears isPlay
 * once duration is reached. Subclasses start it in Play and undo it in Back.
 */
using UnityEngine;

namespace Velvero
{
    public abstract class xTween : xMonoBehaviour
    {
        public delegate T TweenGetter<T>();
        public delegate void TweenSetter<T>(T value);

        public int                          id;
        public bool                         isPlay;
        public float                        time;
        public xTweenEase.Type              ease;
        public float                        duration;
        public float                        amplitude;
        public float                        period;

        public abstract void Play();

        public abstract void Back();

        public virtual void Stop()
        {
            // Unlike Back, the value stays where it is.
            isPlay      = false;
        }

        protected abstract void OnTick(float tweenValue);

        void Update()
        {
            if (!isPlay)
                return;

            time       += Time.deltaTime;
            // -1 means unset and takes DOTween's defaults.
            float amp   = amplitude < 0 ? 1.70158f : amplitude;
            // Only exactly -1 takes the default here; any other negative period passes through as
            // is.
            float per   = period == -1 ? 0f : period;
            // A zero duration finishes at once; the last tick is taken at exactly duration.
            if (duration <= 0f || time >= duration)
            {
                // With duration 0.5 and time 0.52, Evaluate gets 0.5, not the overshot time.
                OnTick(duration <= 0f ? 1f : xTweenEase.Evaluate(ease, duration, duration, amp, per));
                isPlay  = false;
                return;
            }
            OnTick(xTweenEase.Evaluate(ease, time, duration, amp, per));
        }
    }
}
