/*
 * Maps elapsed time to an eased progress value for tweens; Linear and InQuad are computed here,
 * while the Flash types go to xTweenEaseFlash, the only users of amplitude and period.
 */
namespace Velvero
{
    public static class xTweenEase
    {
        public enum Type
        {
            Linear,
            InQuad,
            Flash,
            InFlash,
            OutFlash,
            InOutFlash,
        }

        /// <summary>
        /// 0 at time 0 and 1 at time duration; the Flash family goes to xTweenEaseFlash.
        /// </summary>
        public static float Evaluate(Type type, float time, float duration, float amplitude, float period)
        {
            switch (type)
            {
            // time is divided by duration in place, then squared: time 1 and duration 2 give 0.25.
            case Type.InQuad:       return (time /= duration) * time;
            case Type.Flash:        return xTweenEaseFlash.Ease(time, duration, amplitude, period);
            case Type.InFlash:      return xTweenEaseFlash.EaseIn(time, duration, amplitude, period);
            case Type.OutFlash:     return xTweenEaseFlash.EaseOut(time, duration, amplitude, period);
            case Type.InOutFlash:   return xTweenEaseFlash.EaseInOut(time, duration, amplitude, period);
            // Linear and any unlisted value land here.
            default:                return time / duration;
            }
        }
    }
}
