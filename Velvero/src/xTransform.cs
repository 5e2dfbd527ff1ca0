using UnityEngine;

namespace Velvero
{
    public static class xTransform
    {
        /// <summary>
        /// Moves the world position to Target through xTweenManager.I.
        /// </summary>
        public static void TweenMove(this Transform Transform, Vector3 Target, float Duration, xTweenEase.Type Ease)
        {
            xTweenManager.I.TweenVector3(Transform, () => Transform.position, (Vector3 Value) => Transform.position = Value, Ease, Target, Duration);
        }
    }
}
