/*
 * Each time the object is enabled, the Image is reset to StartColor. If IsAutoStart is set, it
 * then cross-fades to FinishColor over Duration seconds. FinishDelay seconds after Excute, the
 * GameObject is disabled or destroyed according to _FinishAction. Excute needs the Image that
 * OnEnable caches.
 */
using UnityEngine;
using UnityEngine.UI;

#region Velvero
namespace Velvero {
    [RequireComponent(typeof(Image))]
    public class xFadeColor : xMonoBehaviour {

        public enum FinishAction {
            Disable,
            Destroy
        }

        // fields
        public FinishAction _FinishAction;
        public Color StartColor = new Color(0, 0, 0, 1);
        public Color FinishColor = new Color(0, 0, 0, 0);
        public float Duration = 2;
        public float FinishDelay = 2.5f;
        public bool UseAlpha = true;
        public bool IsAutoStart = true;

        private Image _Image;
        /// <summary>
        /// Never assigned, so it stays false and the fade follows Time.timeScale.
        /// </summary>
        private bool IgnoreTimeScale;
        //==================================================
        void OnEnable() {
            _Image = GetComponent<Image>();
            _Image.color = StartColor;
            // FinishDelay is raised to at least Duration so the finish action cannot cut the fade
            // short. For example, Duration 3 with FinishDelay 2.5 becomes 3.
            FinishDelay = Mathf.Max(FinishDelay, Duration);
            if(IsAutoStart)
                Excute();
        }
        //==================================================
        public void Excute() {
            _Image.CrossFadeColor(FinishColor, Duration, IgnoreTimeScale, UseAlpha);
            // Invoke finds OnFinish by its name string, so renaming that method silently stops the
            // finish action.
            Invoke("OnFinish", FinishDelay);
        }
        //==================================================
        void OnFinish() {
            switch (_FinishAction) {
                case FinishAction.Disable:
                    gameObject.SetActive(false);
                    break;
                case FinishAction.Destroy:
                    Destroy(gameObject);
                    break;
            }
        }
    }
}
#endregion
