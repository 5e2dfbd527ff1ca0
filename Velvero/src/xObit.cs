using UnityEngine;

namespace Velvero
{
    /// <summary>
    /// 공전 (자전,회전,유동성(각도))
    /// </summary>
    public class xObit : xMonoBehaviour
    {
        /// <summary>
        /// 타겟
        /// </summary>
        public Transform Target;
        /// <summary>
        /// 자전 속도
        /// </summary>
        public float RotationSpeed = 100f;
        /// <summary>
        /// 유동성 각도
        /// </summary>
        public float OrbitDegrees = 1;

        /// <summary>
        /// Spins by RotationSpeed per second, but the orbit step is OrbitDegrees per frame, so it
        /// depends on frame rate.
        /// </summary>
        void Update()
        {
            transform.Rotate(Vector3.up, RotationSpeed * Time.deltaTime);
            transform.RotateAround(Target.position, Vector3.up, OrbitDegrees);
        }
    }
}
