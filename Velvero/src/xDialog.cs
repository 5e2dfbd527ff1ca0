/*
 * Opening and closing the dialog only moves its local position. OriginalPosition is the closed
 * spot and OpenPosition the open one. Awake starts the dialog closed. IsOpen compares the current
 * position against OriginalPosition, so if OpenPosition equals OriginalPosition, Open leaves the
 * dialog reading as closed.
 */
using UnityEngine;

#region Velvero
namespace Velvero {
    public class xDialog : xUIBehaviour {

        //#fields
        public Vector3 OriginalPosition;
        public Vector3 OpenPosition = Vector3.zero;

        [ContextMenu("Reset")]
        //============================
        protected override void Reset() {
            base.Reset();
            var rect = GetComponent<RectTransform>();
            if (rect != null) {
                rect.pivot = new Vector2(0.5f, 0.5f);
                // With a centred pivot, a rect 300 high gets OriginalPosition (0, 600, 0), two
                // heights above the parent's origin.
                OriginalPosition = new Vector2(0, rect.rect.height * 2);
            }
        }

        //============================
        protected override void Awake() {
            base.Awake();
            // close
            transform.localPosition = OriginalPosition;
        }

        /// <summary>
        /// Call this while the dialog sits where it should rest when closed, because Close and
        /// IsOpen both depend on this value.
        /// </summary>
        [ContextMenu("SetOriginalPosition")]
        //============================
        public void SetOriginalPosition() {
            OriginalPosition = transform.localPosition;
        }

        [ContextMenu("Open")]
        //============================
        public void Open() {
            if (!IsOpen()) {
                Transform t = transform;
                if (t != null)
                    t.localPosition = OpenPosition;
            }
        }

        //============================
        void Destroy() {
            if (gameObject != null) {
                Open();
            }
        }

        [ContextMenu("Close")]
        //============================
        public void Close() {
            if (IsOpen()) {
                Transform t = transform;
                if (t != null)
                    t.localPosition = OriginalPosition;
            }
        }

        //============================
        public bool IsOpen() {
            // Any position other than OriginalPosition counts as open. Vector3 != uses Unity's
            // approximate comparison.
            return transform.localPosition != OriginalPosition;
        }
    }
}
#endregion
