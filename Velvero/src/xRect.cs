using UnityEngine;

namespace Velvero
{
    public static class xRect
    {
        /// <summary>
        /// The overlap of A and B, or a zero size rect when they don't overlap.
        /// </summary>
        public static Rect Intersect(this Rect A, Rect B)
        {
            float xMin = Mathf.Max(A.x, B.x);
            float yMin = Mathf.Max(A.y, B.y);
            float xMax = Mathf.Min(A.x + A.width, B.x + B.width);
            float yMax = Mathf.Min(A.y + A.height, B.y + B.height);
            if (xMax <= xMin || yMax <= yMin)
                return new Rect(xMin, yMin, 0f, 0f);
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }
    }
}
