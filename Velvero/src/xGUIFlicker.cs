/*
 * A component holding an AnimationCurve that Update samples each frame, at the frame time modulo
 * the curve's key count minus one.
 */
using UnityEngine;

namespace Velvero
{
    public class xGUIFlicker : xMonoBehaviour
    {
        public AnimationCurve Animation;

        protected override void Awake()
        {
            base.Awake();
        }

        void Update()
        {
            Animation.Evaluate(Time.deltaTime % (Animation.length - 1));
        }

        public void Close()
        {
        }
    }
}
