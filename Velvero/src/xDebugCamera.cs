/*
 * In the editor only, a hotkey switches a debug camera on and off. The sign of the camera's depth
 * is the only record of which state it is in.
 */
using UnityEngine;

#region Velvero
namespace Velvero {
    public class xDebugCamera : xMonoBehaviour {
        
        //#fields
        [Tooltip("디버깅용 뷰 카메라")]
        public Camera _Camera;
        [Tooltip("카메라 컬링 마스크")]
        public LayerMask CullingMask;
        [Tooltip("카메라 활성/비활성 단축키")]
        public KeyCode ShowKeyCode = KeyCode.F1;
        //#monobehaviour methods
        //================================================
        void Reset() {
            _Camera = GetComponentInChildren<Camera>();
            CullingMask = LayerMask.GetMask("Debug");
        }
        //================================================
        void Update() {
            if (Application.isEditor)
                if (Input.GetKeyDown(ShowKeyCode)) {
                    if (_Camera != null) {
                        // A negative depth means hidden. When shown, depth 100 draws it after
                        // cameras with lower depth, using CullingMask. When hidden, depth -100 and
                        // an empty mask make it render nothing over them.
                        if (_Camera.depth < 0) {
                            _Camera.depth = 100;
                            _Camera.cullingMask = CullingMask;
                        } else {
                            _Camera.depth = -100;
                            _Camera.cullingMask = 0;
                        }   
                    }   
                }
        }
    }

}
#endregion
