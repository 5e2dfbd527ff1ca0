/*
 * A single yes/no/cancel dialog. Open rewires each assigned button so that a click runs the
 * caller's action and hides Panel. It then sets the message, hides the icon and shows Panel. The
 * first instance to run Awake becomes the static I. Both this component and the required
 * xEnableToLastBibling move the object last among its siblings when it is enabled, keeping it on
 * top.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

#region Velvero
namespace Velvero {
    [RequireComponent(typeof(xEnableToLastBibling))]
    public class xGUIDialog : xMonoBehaviour {
        //#fields
        public static xGUIDialog I;
        public Text Message;
        public Image IconImage;
        public Button YesButton;
        public Button NoButton;
        public Button CancelButton;
        public GameObject Panel;

        //======================================
        public void Open(string Message, UnityAction YesAction, UnityAction NoAction, UnityAction CancelAction) {
            // set Button's events
            if (YesButton != null) {
                // Clearing runtime listeners stops actions from earlier Open calls from stacking
                // on later clicks.
                YesButton.onClick.RemoveAllListeners();
                if (YesAction != null)
                    YesButton.onClick.AddListener(YesAction);
                // close dialog when to click button
                YesButton.onClick.AddListener(OnClose);
                // Every assigned button is shown on every Open; nothing here hides one.
                YesButton.gameObject.SetActive(true);
            }
            if (NoButton != null) {
                NoButton.onClick.RemoveAllListeners();
                if (NoAction != null)
                    NoButton.onClick.AddListener(NoAction);
                // close dialog when to click button
                NoButton.onClick.AddListener(OnClose);
                NoButton.gameObject.SetActive(true);
            }
            if (CancelButton != null) {
                CancelButton.onClick.RemoveAllListeners();
                if (CancelAction != null)
                    CancelButton.onClick.AddListener(CancelAction);
                // close dialog when to click button
                CancelButton.onClick.AddListener(OnClose);
                CancelButton.gameObject.SetActive(true);
            }

            // this.Message is the Text field, since the parameter of the same name shadows it.
            // Both Message and IconImage must be assigned.
            this.Message.text = Message;
            IconImage.gameObject.SetActive(false);

            // open
            Panel.SetActive(true);
        }
        //======================================
        protected override void Awake() {
            if (I == null)
                I = this;

            if (Panel == null)
                Error("Panel == null");

            base.Awake();
        }
        //======================================
        void OnEnable() {
            transform.SetAsLastSibling();
        }
        //======================================
        void OnClose() {
            Panel.SetActive(false);
        }
    }
}
#endregion
