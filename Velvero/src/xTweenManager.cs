/*
 * Runs one tween component per owning Component, for float, Vector3 and Color values. Callers
 * reach it through the static I. Each Tween method gets the owner's tween of the matching type
 * from GetTween, stops it, copies in the getter, setter, ease, target, duration, amplitude and
 * period, and then plays it. The shared state is the tweens dictionary, keyed by owner instance
 * ID. IsPlay and Remove read and drop entries by that same key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Velvero
{
    public class xTweenManager : xMonoBehaviour
    {
        /// <summary>
        /// Stays null until a manager's Awake runs.
        /// </summary>
        public static xTweenManager I;
        
        /// <summary>
        /// Maps an owner's instance ID to the tween component last used for it.
        /// </summary>
        Dictionary<int, xTween> tweens = new Dictionary<int, xTween>();

        //---------------------------------------------
        // Unity methods
        //---------------------------------------------
        protected override void Awake()
        {
            // Set before base.Awake, so the last manager to wake becomes I.
            I = this;
            base.Awake();
        }

        xTween GetTween<T>(Component owner) where T : xTween
        {
            xTween tween            = null;
            // One tween per owner, keyed by instance ID. A later call with another tween type stores
            // the owner's tween of that type instead, made on first use.
            int ownerId      = owner.GetInstanceID();
            tweens.TryGetValue(ownerId, out tween);
            // A missing entry fails this check as well, because null is never T. The search then
            // reuses a T already on the owner's GameObject whose id matches this owner, for
            // example after Remove dropped only the entry.
            if (!(tween is T))
                tween = tweens[ownerId] = System.Array.Find(owner.gameObject.GetComponents<T>(), t => t.id == ownerId);
            // Array.Find returns null when nothing matches, so a new T is added here and
            // overwrites the null just stored.
            if (tween == null)
                tween = tweens[ownerId] = owner.gameObject.AddComponent<T>();
            // The id stamp is what the search above matches on, so it ties the component to this
            // owner.
            if(tween != null)
                tween.id = ownerId;
            return tween;
        }

        /// <summary>
        /// Only the dictionary entry goes; the component stays on the GameObject, and the next
        /// GetTween finds it again by its id.
        /// </summary>
        public void Remove(int key)
        {
            tweens.Remove(key);
        }

        public bool IsPlay(int key)
        {
            xTween tween = null;
            tweens.TryGetValue(key, out tween);
            // Unknown keys report false.
            return tween != null && tween.isPlay;
        }

        public void TweenFloat(Component owner, xTween.TweenGetter<float> getter, xTween.TweenSetter<float> setter, xTweenEase.Type ease, float target, float duration, float amplitude = -1f, float period = -1f)
        {
            var tween = GetTween<xTweenFloat>(owner);
            if (tween != null)
            {
                xTweenFloat ttween = (xTweenFloat)tween;
                // Stopped before reconfiguring, so a restarted tween never ticks with half-updated
                // fields.
                ttween.Stop();
                ttween.ease         = ease;
                ttween.getter       = getter;
                ttween.setter       = setter;
                ttween.target       = target;
                ttween.duration     = duration;
                ttween.amplitude    = amplitude;
                ttween.period       = period;
                // Play reads the current value as start, so retargeting mid-tween continues from
                // where the value is now.
                ttween.Play();
            }
        }

        public void TweenVector3(Component owner, xTween.TweenGetter<Vector3> getter, xTween.TweenSetter<Vector3> setter, xTweenEase.Type ease, Vector3 target, float duration, float amplitude = -1f, float period = -1f)
        {
            // Follows the same Stop, configure and Play steps as TweenFloat, on the owner's
            // Vector3 tween. Amplitude and period pass through unchanged and are -1 when omitted.
            var tween = GetTween<xTweenVector3>(owner);
            if (tween != null)
            {
                xTweenVector3 ttween = (xTweenVector3)tween;
                ttween.Stop();
                ttween.ease         = ease;
                ttween.getter       = getter;
                ttween.setter       = setter;
                ttween.target       = target;
                ttween.duration     = duration;
                ttween.amplitude    = amplitude;
                ttween.period       = period;
                ttween.Play();
            }
        }

        public void TweenColor(Component owner, xTween.TweenGetter<Color> getter, xTween.TweenSetter<Color> setter, xTweenEase.Type ease, Color target, float duration, float amplitude = -1f, float period = -1f)
        {
            // Finding an owner's Color tween replaces any float or Vector3 entry stored for it.
            var tween = GetTween<xTweenColor>(owner);
            if (tween != null)
            {
                xTweenColor ttween  = (xTweenColor)tween;
                ttween.Stop();
                ttween.ease         = ease;
                ttween.getter       = getter;
                ttween.setter       = setter;
                ttween.target       = target;
                ttween.duration     = duration;
                ttween.amplitude    = amplitude;
                ttween.period       = period;
                ttween.Play();
            }
        }
    }
}
