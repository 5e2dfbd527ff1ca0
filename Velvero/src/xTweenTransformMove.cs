/*
 * On Start, tweens this transform's world position by targetVector from wherever it is then, over
 * duration with the chosen easing.
 */
using UnityEngine;

namespace Velvero
{
    public class xTweenTransformMove : xMonoBehaviour
    {
        public Vector3       targetVector  = Vector3.up;

        public float         duration      = 1f;
        public xTweenEase.Type easeType       = xTweenEase.Type.Linear;

        void Start()
        {
            xTransform.TweenMove(transform, transform.position + targetVector, duration, easeType);
        }
    }
}
