/*
 * Adds UI helpers to an xMonoBehaviour. In the editor's Reset it calls SetFullSize on the object's
 * RectTransform. It also creates children carrying a given component, parents them under a given
 * object without keeping world position, and calls SetFullSize on them when they have a
 * RectTransform. One CreateChild builds a fresh object with the component, and the other clones a
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velvero
{
    public class xUIBehaviour : xMonoBehaviour
    {
        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, and objects
        /// without a RectTransform are left alone.
        /// </summary>
        protected virtual void Reset()
        {
            var rt = GetComponent<RectTransform>();
            if (rt != null)
            {
                rt.SetFullSize();
            }
        }

        [ContextMenu("Create Image")]
        public Image CreateImage(string name = "Image")
        {
            return CreateChild<Image>(gameObject, name);
        }

        [ContextMenu("Create/LayoutElement")]
        public LayoutElement CreateLayoutElement(string name = "LayoutElement")
        {
            return CreateChild<LayoutElement>(gameObject, name);
        }

        public static T CreateChild<T>(GameObject parent, string name = null) where T : Component
        {
            var type = typeof(T);
            if (string.IsNullOrEmpty(name))
            {
                name = type.Name;
            }

            // The GameObject constructor adds T at creation, so GetComponent<T> below finds it.
            var o = new GameObject(name, type);
            // Passing false keeps the child's local values instead of its world position, so it
            // takes on the parent's space; a null parent throws here.
            o.transform.SetParent(parent.transform, false);

            var rt = o.transform as RectTransform;
            if (rt != null)
            {
                rt.SetFullSize();
            }

            return o.GetComponent<T>();
        }

        public static T CreateChild<T>(GameObject parent, GameObject prefab, string name = null) where T : Component
        {
            var type = typeof(T);
            if (string.IsNullOrEmpty(name))
            {
                name = type.Name;
            }
            // The clone's root is renamed and returned through GetComponent<T>, which finds
            // nothing if the prefab root lacks T.
            GameObject obj = GameObject.Instantiate<GameObject>(prefab);
            obj.name = name;
            obj.transform.SetParent(parent.transform, false);

            var rt = obj.transform as RectTransform;
            if (rt != null)
            {
                rt.SetFullSize();
            }

            return obj.GetComponent<T>();
        }
    }
}
