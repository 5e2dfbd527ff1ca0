/*
 * Holds a 2D Position that Reset sets to the sentinel ResetPosition on both axes.
 */
using UnityEngine;

namespace Velvero
{
    public class xActionNode : xMonoBehaviour
    {
        public const float ResetPosition = -100000.0f;

        public Vector2 Position;
        
        protected virtual void Reset()
        {
            Position.x = Position.y = ResetPosition;
        }
    }
}
