/*
 * Moves the object last among its siblings whenever enabled, so UI draws it on top.
 */
using UnityEngine;

#region Velvero
namespace Velvero {
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class xEnableToLastBibling : xMonoBehaviour {
        void OnEnable() {
            transform.SetAsLastSibling();
        }
    }
}
#endregion
