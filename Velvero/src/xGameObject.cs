using UnityEngine;

namespace Velvero
{
    public static class xGameObject
    {
        /// <summary>
        /// Sets the layer on the object and all its descendants.
        /// </summary>
        public static void SetLayerRecursively(this GameObject GameObject, int Layer)
        {
            GameObject.layer = Layer;
            foreach (Transform Child in GameObject.transform)
                Child.gameObject.SetLayerRecursively(Layer);
        }
    }
}
