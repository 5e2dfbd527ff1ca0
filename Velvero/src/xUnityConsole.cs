using UnityEngine;
using UnityEngine.UI;

namespace Velvero
{
    /// <summary>
    /// Parent of the console rows: while enabled, each engine log message becomes a row of its
    /// xConsoleView, and a clicked xConsoleViewElement shows its stack trace in detailText.
    /// </summary>
    public class xUnityConsole : xMonoBehaviour
    {
        public Text detailText;

        void OnEnable()
        {
            Application.logMessageReceived += OnLogMessage;
        }

        void OnDisable()
        {
            Application.logMessageReceived -= OnLogMessage;
        }

        void OnLogMessage(string Message, string StackTrace, LogType Type)
        {
            xConsoleView View = GetComponentInChildren<xConsoleView>();
            if (View != null)
            {
                View.AddAfterItem(new xConsoleViewItem { message = Message, stackTrace = StackTrace, type = Type });
            }
        }
    }
}
